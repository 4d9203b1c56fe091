/*
 * Shows a dialog that configures and monitors one digital I/O module reached through a CIO object.
 * The constructor reads the module ID string, the firmware number and the protocol settings to
 * decide which features apply: output delay, parity, default DI active level, host watchdog and
 * DIP switch. It then builds the matching child controls into tab pages and removes the tabs for
 * absent channels. On the first Activated event the form polls the child controls on the UI thread
 * until runFlag is cleared by Exit, Closing, a grade 2 configuration event or a failed setting
 * write. EventCenter messages reach message boxes, the event log list and the status bar only
 * while activated is true.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;
using System.IO.Ports;
using System.Threading;
using System.ComponentModel;
using System.Reflection;

//Use
using IO;
using DO;
using WDT;
using DI;
using DILATCH;
using DICNT;
using Config;
using iniComment;
//Added for dipsw control on May 21, 2012
using DipSW;

using Modbus;

namespace LANNOTRA
{
    /// <summary>
    /// UI_DIO
    /// </summary>
    public class UI_DIO : System.Windows.Forms.Form
    {
        /// <summary>
        /// The properties ID, DOCh, DICh and Firmware all read through gIO.module, so gIO must be
        /// assigned before any of them is used. The constructor assigns it first inside its try
        /// block.
        /// </summary>
        private CIO gIO;
        /// <summary>
        /// Created in the constructor for every module and placed on the Configuration tab.
        /// btnSetting_Click writes through it, RunMonitor asks it about ZT software mode, and
        /// LoadVer reads its version.
        /// </summary>
        private ConfigCtrl ioConfig;
        /// <summary>
        /// Created only by InitDO, so it stays null for modules without DO channels. RunMonitor
        /// guards its use with hasDO.
        /// </summary>
        private DOCtrl doCtrl;
        /// <summary>
        /// Created only when hasWDT is true at the moment InitDO runs. RunMonitor and LoadVer check
        /// hasWDT before touching it.
        /// </summary>
        private WDTCtrl wdt;
        /// <summary>
        /// The three DI controls are created together by InitDI, and only when the module reports
        /// DI channels. hasDI guards their polling.
        /// </summary>
        private DICtrl di;
        private DILatchCtrl diLatch; 
        private DICntCtrl diCnt;
       
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.TabPage tbDI;
        private System.Windows.Forms.TabControl tabDIO;
        private System.Windows.Forms.TabPage tbConfiguration;
        private System.Windows.Forms.Button btnSetting;
        private System.Windows.Forms.TabPage tbDO;
        private System.Windows.Forms.TabPage tbWDT;
        private System.Windows.Forms.Button btnExit;
        /// <summary>
        /// Exists only for remote or slotted modules that are not ru87K and is null otherwise,
        /// which is why btnSetting_Click and LoadVer test it for null.
        /// </summary>
        private iniComment.iniComment iniCtrl;
        private System.Windows.Forms.TabPage tbDILatch;
        private System.Windows.Forms.TabPage tbDICnt;
        private System.Windows.Forms.TabPage tbEvent;
        /// <summary>
        /// Receives lines in the form "title==&gt;message" from OnConfigEvent; btnSaveEvent_Click
        /// writes them out.
        /// </summary>
        private System.Windows.Forms.ListBox lstEvent;
        private System.Windows.Forms.Button btnClear;
        /// <summary>
        /// Decides whether grade 0 and grade 2 config events are appended to lstEvent. Grades 1, 3,
        /// 5 and 6 are logged regardless.
        /// </summary>
        private System.Windows.Forms.CheckBox ckLogOption;
        private System.Windows.Forms.Button btnSaveEvent;
        private System.Windows.Forms.StatusBar statusBar;

        private System.Windows.Forms.TabPage tbAbout;
        /// <summary>
        /// Filled once by LoadVer during Load, with one "name.dll Version :" line for each
        /// component that was created.
        /// </summary>
        private System.Windows.Forms.ListBox lstAbout;

        
        /// <summary>
        /// The order matters: InitializeComponent must run before tab pages are measured or filled,
        /// and the feature flags must be settled before ConfigCtrl, InitDO and the tab removal read
        /// them. ifOffline is handed on to every child control.
        /// </summary>
        public UI_DIO(CIO io,bool ifOffline)
        {
            //About: version of dlls
            #region
            //UIDIO
            System.Reflection.Assembly assem = System.Reflection.Assembly.GetExecutingAssembly();
            // The name and version of the executing assembly become the first line of the About
            // list.
            System.Reflection.AssemblyName aName = assem.GetName();
            assemName = aName.Name;
            assemVer = aName.Version.ToString();
            #endregion
            InitializeComponent();

            // These three subscriptions are removed only in frmDIO_Activated, after the polling
            // loop returns. Until the first activation the handlers see activated as false and do
            // nothing.
            EventCenter.doConfigEvent += new LANNOTRA.EventCenter.ConfigEventHandler(OnConfigEvent);
            EventCenter.ExceptionEvent += new LANNOTRA.EventCenter.ExceptionHandler(OnExceptionMessage);
            EventCenter.ProtocolChangedEvent += new LANNOTRA.EventCenter.ProtocolChangedHandler(OnProtocolChanged);

            try
            {
                gIO = io;
                OfflineFlag = ifOffline;
                // A positive useProtocol selects the first rule set, whose thresholds look like
                // 0x0110. Otherwise the second rule set applies, and its per-model thresholds lie
                // between 0xA1xx and 0xB2xx.
                if (gIO.useProtocol > 0)
                {
                    // The watchdog starts disabled here, and only the ID and firmware rules below
                    // enable it.
                    hasWDT = false;
                    
                    // In this branch any module with DI channels is offered the DI active-level
                    // setting; defaultDIActive is left unchanged.
                    if(DICh >0)
                    {
                        gIO.module.hasDIActive = true;
                    }
                    #region supportdelay
                    // A lowercase "t" anywhere in ID turns delay on. For IDs of four or more
                    // characters, the chain below decides again, and its final else can turn delay
                    // back off.
                    if (ID.IndexOf("t") >= 0)
                        supportDelay = true;
                    // The chain compares the first four characters against a model list, each
                    // model with a minimum firmware, and the first match wins. ID "7050" with
                    // Firmware 0x0140 fails the 0x0150 threshold, matches no later prefix, fails
                    // the 0x0200 catch-all and ends false. With Firmware 0x0160 it ends true.
                    if (ID.Length >= 4)
                    {
                        // ZB, ZT or XV anywhere in the ID disables delay whatever the firmware.
                        if (ID.IndexOf("ZB") >= 0 || ID.IndexOf("ZT") >= 0 || ID.IndexOf("XV") >= 0)
                        {
                            supportDelay = false;
                        }
                        else if (ID.Substring(0, 4) == "7045" && Firmware >= 0x0110)
                        {
                            supportDelay = true;
                        }
                        else if (ID.Substring(0, 4) == "7050" && Firmware >= 0x0150)
                        {
                            supportDelay = true;
                        }
                        else if (ID.Substring(0, 4) == "7051" && Firmware >= 0x0111)
                        {
                            supportDelay = true;
                        }
                        else if (ID.Substring(0, 4) == "7052" && Firmware >= 0x0150)
                        {
                            supportDelay = true;
                        }
                        else if (ID.Substring(0, 4) == "7054" || ID.Substring(0, 4) == "7046")
                        {
                            // These two models get delay at any firmware.
                            supportDelay = true;
                        }
                        else if (ID.Substring(0, 4) == "7065" && Firmware >= 0x0220)
                        {
                            supportDelay = true;
                        }
                        else if (ID.Substring(0, 4) == "7058" && Firmware >= 0x0100)
                        {
                            supportDelay = true;
                        }
                        else if (ID.Substring(0, 4) == "7060" && Firmware >= 0x0170)
                        {
                            supportDelay = true;
                        }
                        else if (ID.Substring(0, 4) == "7067" && Firmware >= 0x0170)
                        {
                            supportDelay = true;
                        }
                        else if (Firmware >= 0x0200)
                        {
                            supportDelay = true;
                        }
                        else
                        {
                            supportDelay = false;
                        }
                    }
                    #endregion
                    //supportparity
                    #region supportParity
                    if (ID.IndexOf("t") >= 0)
                        supportParity = true;
                    // Same shape as the delay chain, but with its own thresholds: 7050 needs
                    // 0x0170 here against 0x0150 for delay. There is no firmware catch-all, so an
                    // unlisted model always ends false.
                    if (ID.Length >= 4)
                    {
                        if (ID.IndexOf("ZB") >= 0 || ID.IndexOf("ZT") >= 0 || ID.IndexOf("XV") >= 0)
                        {
                            supportParity = false;
                        }
                        else if (ID.Substring(0, 4) == "7041" && Firmware >= 0x0113)
                        {
                            supportParity = true;
                        }
                        else if (ID.Substring(0, 4) == "7045" && Firmware >= 0x0110)
                        {
                            supportParity = true;
                        }
                        else if (ID.Substring(0, 4) == "7050" && Firmware >= 0x0170)
                        {
                            supportParity = true;
                        }
                        else if (ID.Substring(0, 4) == "7051" && Firmware >= 0x0110)
                        {
                            supportParity = true;
                        }
                        else if (ID.Substring(0, 4) == "7052" && Firmware >= 0x0170)
                        {
                            supportParity = true;
                        }
                        else if (ID.Substring(0, 4) == "7054" || ID.Substring(0, 4) == "7046")
                        {
                            supportParity = true;
                        }
                        else if (ID.Substring(0, 4) == "7055" && Firmware >= 0x0134)
                        {
                            supportParity = true;
                        }
                        else if (ID.Substring(0, 4) == "7060" && Firmware >= 0x0170)
                        {
                            supportParity = true;
                        }
                        else if (ID.Substring(0, 4) == "7065" && Firmware >= 0x0220)
                        {
                            supportParity = true;
                        }
                        else if (ID.Substring(0, 4) == "7067" && Firmware >= 0x0170)
                        {
                            supportParity = true;
                        }
                        else
                        {
                            supportParity = false;
                        }
                    }
                    #endregion
                    // ZB, ZT or a lowercase "t" enables the watchdog, but only when the module has
                    // DO channels.
                    if (ID.IndexOf("ZB") >= 0 || ID.IndexOf("ZT") >= 0 || ID.IndexOf("t") >= 0)
                    {
                        if (gIO.module.doCh > 0)
                        {
                            hasWDT = true;
                        }
                    }
                    // This chain only raises or clears hasWDT for the cases it names; an ID
                    // matching none of them keeps the value set just above. Here "7055" is
                    // searched for anywhere in the ID, not only as a prefix.
                    if (ID.Length >= 4)
                    {
                        if (ID.Substring(0, 4) == "7054" || ID.Substring(0, 4) == "7046")
                        {
                            hasWDT = true;
                        }
                        else if (ID.IndexOf("7055") >= 0 && Firmware >= 0x0135)
                        {
                            hasWDT = true;
                        }
                        else if (ID.IndexOf("XV") >= 0)
                        {
                            hasWDT = false;
                        }
                        else if (Firmware >= 0x0200 && DOCh > 0)
                        {
                            // Remaining models get the watchdog from firmware 0x0200, provided
                            // they have outputs.
                            hasWDT = true;
                        }
                    }
                }
                else
                {
                    #region Set support function
                    // Second rule set, used when useProtocol is zero or negative. A lowercase "t"
                    // enables delay, and an ID starting with "20" or containing "ZT" disables it.
                    // The length check below can then override either result.
                    if (ID.IndexOf("t") >= 0)
                    {//New On January 7, 2012
                        supportDelay = true;
                    }
                    else if (ID.Substring(0, 2) == "20" || ID.IndexOf("ZT") >=0)
                    {
                        supportDelay = false;
                    }
                    if (ID.Length >= 4)
                    {
                        // supportedProtocol -1 or 0 selects the per-model table; any other value
                        // falls back to a single 0x0200 threshold. ID "7041" with Firmware 0xB150
                        // and supportedProtocol 0 misses the 0xB200 delay threshold and ends
                        // false. It passes the 0xB109 parity threshold below, so parity ends true.
                        if (gIO.supportedProtocol == -1 || gIO.supportedProtocol == 0)
                        {
                            if (ID.Substring(0, 4) == "7041" && Firmware >= 0xB200)
                            {
                                supportDelay = true;
                            }
                            else if (ID.Substring(0, 4) == "7042" && Firmware >= 0xB107)
                            {
                                supportDelay = true;
                            }
                            else if (ID.Substring(0, 4) == "7043" && Firmware >= 0xB107)
                            {
                                supportDelay = true;
                            }
                            else if (ID.Substring(0, 4) == "7044" && Firmware >= 0xB200)
                            {
                                supportDelay = true;
                            }
                            else if (ID.Substring(0, 4) == "7045" && Firmware >= 0xB107)
                            {
                                supportDelay = true;
                            }
                            else if (ID.Substring(0, 4) == "7050" && Firmware >= 0xB200)
                            {
                                supportDelay = true;
                            }
                            else if (ID.Substring(0, 4) == "7051" && Firmware >= 0xB200)
                            {
                                supportDelay = true;
                            }
                            else if (ID.Substring(0, 4) == "7053" && Firmware >= 0xB200)
                            {
                                supportDelay = true;
                            }
                            else if (ID.Substring(0, 4) == "7054" || ID.Substring(0, 4) == "7046")
                            {
                                supportDelay = true;
                            }
                            else if (ID.Substring(0, 4) == "7055" && Firmware >= 0xB200)
                            {
                                supportDelay = true;
                            }
                            else if(ID.Substring(0,4) == "7058" && Firmware >= 0xA103)
                            {
                                supportDelay = true;
                            }
                            else if(ID.Substring(0,4) == "7059" && Firmware >= 0xA130)
                            {
                                supportDelay = true;
                            }
                            else if (ID.Substring(0, 4) == "7060" && Firmware >= 0xB200)
                            {
                                supportDelay = true;
                            }
                            else if (ID.Substring(0, 4) == "7063" && Firmware >= 0xB200)
                            {
                                supportDelay = true;
                            }
                            else if (ID.Substring(0, 4) == "7065" && Firmware >= 0xB200)
                            {
                                supportDelay = true;
                            }
                            else if (ID.Substring(0, 4) == "7061" && Firmware >= 0xB106)
                            {
                                supportDelay = true;
                            }
                            else if (ID.Substring(0, 4) == "7066" && Firmware >= 0xB200)
                            {
                                supportDelay = true;
                            }
                            else
                            {
                                supportDelay = false;
                            }
                        }
                        else if (Firmware >= 0x0200)
                        {
                            supportDelay = true;
                        }
                        else
                        {
                            supportDelay = false;
                        }
                    }
                    // Parity follows the same order as delay: first the "t" and "20"/"ZT" tests,
                    // then the table for IDs of four or more characters, which wins when it
                    // applies.
                    if (ID.IndexOf("t") >= 0)
                    {//New On January 7, 2012
                        supportParity = true;
                    }
                    else if (ID.Substring(0, 2) == "20" || ID.IndexOf("ZT") >=0 )
                    {
                        supportParity = false;
                    }
                    if (ID.Length >= 4)
                    {
                        if (gIO.supportedProtocol == -1 || gIO.supportedProtocol == 0)
                        {
                            if (ID.Substring(0, 4) == "7041" && Firmware >= 0xB109)
                            {
                                supportParity = true;
                            }
                            else if (ID.Substring(0, 4) == "7042" && Firmware >= 0xB106)
                            {
                                supportParity = true;
                            }
                            else if (ID.Substring(0, 4) == "7043" && Firmware >= 0xB106)
                            {
                                supportParity = true;
                            }
                            else if (ID.Substring(0, 4) == "7044" && Firmware >= 0xB109)
                            {
                                supportParity = true;
                            }
                            else if (ID.Substring(0, 4) == "7045" && Firmware >= 0xB106)
                            {
                                supportParity = true;
                            }
                            else if (ID.Substring(0, 4) == "7050" && Firmware >= 0xB109)
                            {
                                supportParity = true;
                            }
                            else if (ID.Substring(0, 4) == "7051" && Firmware >= 0xB109)
                            {
                                supportParity = true;
                            }
                            else if (ID.Substring(0, 4) == "7052" && Firmware >= 0xB105)
                            {
                                supportParity = true;
                            }
                            else if (ID.Substring(0, 4) == "7053" && Firmware >= 0xB109)
                            {
                                supportParity = true;
                            }
                            else if (ID.Substring(0, 4) == "7054" || ID.Substring(0, 4) == "7046")
                            {
                                supportParity = true;
                            }
                            else if (ID.Substring(0, 4) == "7055" && Firmware >= 0xB109)
                            {
                                supportParity = true;
                            }
                            else if (ID.Substring(0, 4) == "7058" && Firmware >= 0xA102)
                            {
                                supportParity = true;
                            }
                            else if (ID.Substring(0, 4) == "7059" && Firmware >= 0xA102)
                            {
                                supportParity = true;
                            }
                            else if (ID.Substring(0, 4) == "7060" && Firmware >= 0xB109)
                            {
                                supportParity = true;
                            }
                            else if (ID.Substring(0, 4) == "7063" && Firmware >= 0xB109)
                            {
                                supportParity = true;
                            }
                            else if (ID.Substring(0, 4) == "7065" && Firmware >= 0xB109)
                            {
                                supportParity = true;
                            }
                            else if (ID.Substring(0, 4) == "7061" && Firmware >= 0xB106)
                            {
                                supportParity = true;
                            }
                            else if (ID.Substring(0, 4) == "7066" && Firmware >= 0xB104)
                            {
                                supportParity = true;
                            }
                            else if (ID.Substring(0, 4) == "7067" && Firmware >= 0xB104)
                            {
                                supportParity = true;
                            }
                            else
                            {
                                supportParity = false;
                            }
                        }
                        else if (Firmware >= 0x0200)
                        {
                            supportParity = true;
                        }
                        else
                        {
                            supportParity = false;
                        }
                    }
                    // A "t" module with DI channels defaults to active level 1, while Z- or
                    // "20"-prefixed modules with DI channels default to 0. For IDs of four or more
                    // characters, the table below may override both values.
                    if (ID.IndexOf("t") >= 0 && DICh > 0)
                    {
                            gIO.module.hasDIActive = true;
                            gIO.module.defaultDIActive = 1;
                    }
                    else if (ID.Substring(0, 1) == "Z" || ID.Substring(0,2) == "20" )
                    {
                        if (DICh > 0)
                        {
                            gIO.module.hasDIActive = true;
                            gIO.module.defaultDIActive = 0;
                        }
                    }
                    if (ID.Length >= 4)
                    {
                        if (gIO.supportedProtocol == -1 || gIO.supportedProtocol == 0)
                        {
                            // Some entries compare the whole ID ("7050", "7053D", "7054", "7060")
                            // and others only the prefix. So "7050A" skips this group and is
                            // caught by the IndexOf test of the next group, which defaults to 1
                            // instead of 0. Both groups need firmware 0xB107 or later; below that,
                            // the earlier values stand.
                            if (ID.Substring(0, 4) == "7041" || ID.Substring(0, 4) == "7044" || ID == "7050" || ID == "7053D" || ID == "7054" || ID.Substring(0, 4) == "7053" || ID == "7060" || ID.Substring(0, 4) == "7063" || ID.Substring(0, 4) == "7065")
                            {
                                if (Firmware >= 0xB107)
                                {
                                    gIO.module.hasDIActive = true;
                                    gIO.module.defaultDIActive = 0;
                                }
                            }
                            else if (ID.IndexOf("7050A") >= 0 || ID.Substring(0, 4) == "7051" || ID.Substring(0, 4) == "7055")
                            {
                                if (Firmware >= 0xB107)
                                {
                                    gIO.module.hasDIActive = true;
                                    gIO.module.defaultDIActive = 1;
                                }
                            }
                            else if (ID.Substring(0, 4) == "7052" || ID.Substring(0, 4) == "7058" || ID.Substring(0, 4) == "7059")
                            {
                                // 7052, 7058 and 7059 are never offered the DI active setting,
                                // whatever their firmware.
                                gIO.module.hasDIActive = false;
                                gIO.module.defaultDIActive = 1;
                            }
                        }
                        else
                        {
                            // For other supported protocols the setting is offered, with whatever
                            // defaultDIActive was already set.
                            gIO.module.hasDIActive = true;
                        }
                    }
                    // In this rule set, any module with DO channels has a host watchdog.
                    if (gIO.module.doCh > 0)
                    {
                        hasWDT = true;
                    }
                    #endregion
                }
                
                //Added for ZT-series Oct 10, 2012
                #region Add Dipsw control for ZT-series
                if (ID.IndexOf("ZT") >= 0)
                {
                    // Both paths use 8 switch bits. The only difference is that ZT-2060 needs
                    // firmware 0x0130 or later before the DIP switch control appears, while other
                    // ZT modules always get it.
                    int bitCh = 8;
                    if (ID == "ZT-2060")
                    {
                        if (Firmware >= 0x0130)
                        {
                            hasDipSW = true;
                        }
                        else
                        {
                            hasDipSW = false;
                        }
                        bitCh = 8;
                    }
                    else
                    {
                        hasDipSW = true;
                        bitCh = 8;
                    }
                    if (hasDipSW)
                    {
                        // The switch control takes the full height of the Configuration tab and is
                        // pinned to its right edge, beside the ConfigCtrl added next.
                        dipSW = new dipSwCtrl(io, ifOffline, tbConfiguration.Height, bitCh, Color.Black);
                        tbConfiguration.Controls.Add(dipSW);
                        dipSW.Left = tbConfiguration.Width - dipSW.Width;
                    }
                }
                #endregion
                // supportParity and supportDelay come from the rules above. supportModbusEngineer
                // and supportModuleTypeCode are passed with their declared values, since this
                // class assigns them nowhere.
                ioConfig = new ConfigCtrl(io, ifOffline, supportParity, supportDelay, supportModbusEngineer, supportModuleTypeCode);
                tbConfiguration.Controls.Add(ioConfig);
                // Remote modules and modules in a slot (slotLocate 0 or above) get the ini comment
                // control, except ru87K ones.
                if (gIO.isRemote  || gIO.slotLocate >= 0)
                {//Enable initorm always
                    if (!gIO.module.ru87K)
                    {//If it is Remote 7000 except for RU87k, use it
                        iniCtrl = new iniComment.iniComment(gIO);
                        tabDIO.TabPages[0].Controls.Add(iniCtrl);
                        // The ini control sits above btnSetting with a 10 pixel gap; the button is
                        // widened to match it and relabelled.
                        iniCtrl.Location = new Point(btnSetting.Left, btnSetting.Top - btnSetting.Height - 10);
                        btnSetting.Width = iniCtrl.Width;
                        btnSetting.Text = "Write Configurations to I/O Module";
                    }
                }
                // Both flags start false, so EventCenter messages raised while building stay
                // silent and the first Activated event starts polling.
                activated = false;
                frmActivated = false;
                // Tabs are removed for absent outputs, an absent watchdog and absent inputs; the
                // three DI tabs go together.
                if (DOCh == 0)
                    tabDIO.Controls.Remove(tbDO);
                if (!hasWDT)
                    tabDIO.Controls.Remove(tbWDT);
                if (DICh == 0)
                {
                    tabDIO.Controls.Remove(tbDI);
                    tabDIO.Controls.Remove(tbDILatch);
                    tabDIO.Controls.Remove(tbDICnt);
                }
                if (DOCh > 0)
                {
                    // For useProtocol below 1 this repeats the DO-channel rule of the second rule
                    // set; protocol modules keep the hasWDT value decided above. The value must be
                    // final before InitDO, which creates the watchdog control from it.
                    if (gIO.useProtocol < 1)
                    {
                        hasWDT = true;
                    }
                    InitDO(DOCh);

                }
 
                if (DICh > 0)
                {
                    InitDI(DICh);
                }

                // With ifDebug 0 the Event Log tab is removed. Its index is found by Name because
                // earlier removals shift positions: with all three DI tabs gone, it moves from 6
                // to 3.
                if (gIO.ifDebug == 0)
                {
                    int idx = 0;
                    foreach (TabPage page in tabDIO.TabPages)
                    {
                        if (page.Name == "tbEvent")
                            break;
                        idx++;
                    }
                    tabDIO.TabPages.RemoveAt(idx);
                }

                //Disable Setting button on July 17, 2013
                if (gIO.module.autoConfig && !gIO.isOffline)
                {
                    // For modules configured automatically while online, writing the configuration
                    // from this dialog is disabled.
                    btnSetting.Enabled = false;
                }
            }
            catch (Exception ex)
            {
                // A failure here is only reported. The form still opens with whatever controls and
                // flags were set before the exception.
                EventCenter.Raise(ex.Message, "Init UI failed ");
            }
        }

        //Added for ProtocolChanged on July 21, 2012
        private void OnProtocolChanged(int protocol)
        {
        }
        /// <summary>
        /// This method was executed when an Error message was raised..
        /// </summary>
        /// <param name="exceptionSource">The source of error message.</param>
        /// <param name="msg">The description of this error.</param>
        private void OnExceptionMessage(string exceptionSource, string msg)
        {
            // Shown only while the monitor runs. exceptionSource is passed as the box text and msg
            // as its caption.
            if (activated)
            {
                MessageBox.Show(exceptionSource, msg);
            }
        }
        /// <summary>
        /// Initialize DI Component.
        /// </summary>
        /// <param name="diCh">DI Channels</param>
        private void InitDI(int diCh)
        {
            try
            {
                // Setting hasDI makes RunMonitor poll the DI, latch and counter controls on each
                // pass.
                hasDI = true;
                di = new DICtrl(gIO, OfflineFlag);

                this.tbDI.Controls.Add(di);
                // Each DI control is given its tab page's left offset and full width.
                di.Left = tbDI.Left;
                di.Width = tbDI.Width;

                diLatch = new DILatchCtrl(gIO, OfflineFlag);

                this.tbDILatch.Controls.Add(diLatch);
                diLatch.Left = tbDILatch.Left;
                diLatch.Width = tbDILatch.Width;

                diCnt = new DICntCtrl(gIO, OfflineFlag, false);
                this.tbDICnt.Controls.Add(diCnt);
                diCnt.Left = tbDICnt.Left;
                diCnt.Width = tbDICnt.Width;
            }
            catch (Exception ex)
            {
                EventCenter.Raise(ex.Message, "InitDI failed ");
            }
        }
        /// <summary>
        /// Initilize DO Component.
        /// </summary>
        /// <param name="doCh">DO Channels</param>
        private void InitDO(int doCh)
        {
            try
            {
                // Setting hasDO makes RunMonitor poll doCtrl on each pass.
                hasDO = true;
                doCtrl = new DOCtrl(gIO, OfflineFlag);
                doCtrl.Width = tbDO.Width;
                this.tbDO.Controls.Add(doCtrl);

                // This reads hasWDT, so the watchdog rules must be settled before InitDO is
                // called.
                if (hasWDT)
                {
                    wdt = new WDTCtrl(gIO, OfflineFlag);
                    wdt.Width = this.tbWDT.Width;
                    this.tbWDT.Controls.Add(wdt);
                }
            }
            catch (Exception ex)
            {
                EventCenter.Raise(ex.Message, "InitDO failed ");
            }
        }
        /// <summary>
        /// This method was executed when an information message was raised.
        /// </summary>
        /// <param name="grade">The Message Grade, It will be Popup,Log or show on statusbar.</param>
        /// <param name="title">The title of the Message.</param>
        /// <param name="message">The detail message.</param>
        private void OnConfigEvent(int grade, string title, string message)
        {
            // Nothing is shown before the first activation or after Closing, because activated is
            // false then. Grades not listed below are ignored, but the message pump still runs.
            if (activated)
            {
                switch (grade)
                { 
                    // Of this pair, only grade 0 is added to the list, and only when logging is
                    // checked. Both grades replace the status bar text.
                    case 0://log
                    case 4://msg on statusbar
                        if (ckLogOption.Checked && grade == 0)
                        {
                            this.lstEvent.Items.Add(title + "==>" + message);
                        }
                        this.statusBar.Text = title + "==>" + message;
                        break;
                    case 1://popup
                        MessageBox.Show(message, title);
                        this.lstEvent.Items.Add(title + "==>" + message);
                        break;
                    // A write error ends the session: the loop flag is cleared and the form closes
                    // after the message box.
                    case 2://Write Error,
                        if (ckLogOption.Checked)
                        {
                            this.lstEvent.Items.Add(title + "==>" + message);
                        }
                        MessageBox.Show(LANNOTRA.Var.communicationConfigInfo, message);
                        runFlag = false;
                        this.Close();
                        break;
                    case 3://Write/Read Error
                        this.lstEvent.Items.Add(title + "==>" + message);
                        MessageBox.Show(LANNOTRA.Var.communicationConfigError, message);
                        break;
                    case 5://Init Date=0,will enter init config,Show infomation
                        MessageBox.Show(LANNOTRA.Var.possibleInitConfigInfo, title);
                        lstEvent.Items.Add(title + "==>" + message);
                        break;
                    //Added for dpisw on May 21,2012
                    case 6://Show hardware switch to control config
                        MessageBox.Show(LANNOTRA.Var.ZTConfigInfo, title);
                        lstEvent.Items.Add(title + "==>" + message);
                        break;
                }
                // RunMonitor holds the UI thread, so pumping here lets the list and status bar
                // repaint right away.
                Application.DoEvents();
            }
        }


#region UI LANGUAGE
        /// <summary>
        /// Create Current UI Language File.
        /// </summary>
        private void SaveUILanguage()
        {
            // Collects Name/Text pairs one level deep: the top-level controls and the direct
            // children of each tab page. ComboBox, TextBox and ListBox controls and empty texts
            // are skipped, but a tab page's own text is always recorded.
            string name = string.Empty;
            string value = string.Empty;
            ArrayList aName = new ArrayList();
            ArrayList aValue = new ArrayList();
            TabControl tab;
            try
            {
                foreach (Control con in this.Controls)
                {
                    if (!(con is ComboBox) && !(con is TextBox))
                    {
                        if (con is TabControl)
                        {
                            tab = (TabControl)con;
                            for (int i = 0; i < tab.TabPages.Count; i++)
                            {
                                name = tab.TabPages[i].Name;
                                value = tab.TabPages[i].Text;
                                aName.Add(name);
                                aValue.Add(value);
                                foreach (Control con2 in tab.TabPages[i].Controls)
                                {
                                    if (!(con2 is ComboBox) && !(con2 is TextBox) && !(con2 is ListBox))
                                    {
                                        name = con2.Name;
                                        value = con2.Text;
                                        if (value != "" && value != null)
                                        {
                                            aName.Add(name);
                                            aValue.Add(value);
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            if (!(con is ListBox))
                            {
                                name = con.Name;
                                value = con.Text;
                                if (value != "" && value != null)
                                {
                                    aName.Add(name);
                                    aValue.Add(value);
                                }
                            }
                        }
                    }
                }
                // The result is stored as the "English" table for this module ID. frmDIO_Load
                // calls this before LoadUILanguage, so the table holds the texts set by the
                // constructor, such as the relabelled btnSetting.
                Document.SaveUILanguage(this.ID, "English", aName, aValue, false);
            }
            catch (Exception ex)
            {
                EventCenter.Raise(ex.Message, "Exception at SaveUILanguage");
            }

        }
        /// <summary>
        /// Load selected UI Language File to UI
        /// </summary>
        private void LoadUILanguage()
        {
            // Applies the module's table for Utility.UseLanguage only when LoadLanguage reports
            // success; otherwise the current texts stay.
            ArrayList aName = new ArrayList();
            ArrayList aValue = new ArrayList();

            try
            {
                if (Document.LoadLanguage(this.ID, Utility.UseLanguage, ref aName, ref aValue))
                {
                    TabControl tab;
                    foreach (Control con in this.Controls)
                    {
                        if (!(con is ComboBox))
                        {
                            if (con is TabControl)
                            {
                                tab = (TabControl)con;
                                for (int i = 0; i < tab.TabPages.Count; i++)
                                {
                                    // Linear search by Name: the first matching entry wins, and
                                    // names missing from the table keep their texts.
                                    for (int j = 0; j < aName.Count; j++)
                                    {
                                        if (tab.TabPages[i].Name == (string)aName[j])
                                        {
                                            tab.TabPages[i].Text = (string)aValue[j];
                                            break;
                                        }
                                    }
                                    foreach (Control con2 in tab.TabPages[i].Controls)
                                    {
                                        // Unlike saving, this pass does not skip TextBox controls,
                                        // so a TextBox whose name appears in the table gets its
                                        // text replaced.
                                        if (!(con2 is ComboBox) && !(con2 is ListBox))
                                        {
                                            for (int j = 0; j < aName.Count; j++)
                                            {
                                                if (con2.Name == (string)aName[j])
                                                {
                                                    con2.Text = (string)aValue[j];
                                                    break;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            else
                            {
                                if (!(con is ListBox))
                                {
                                    for (int j = 0; j < aName.Count; j++)
                                    {
                                        if (con.Name == (string)aName[j])
                                        {
                                            con.Text = (string)aValue[j];
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                EventCenter.Raise(ex.Message, "Exception at LoadUILanguage");
            }
        }
#endregion


        private void frmDIO_Load(object sender, System.EventArgs e)
        {
            try
            {
                // LoadVer reads the child controls created in the constructor. A failure there is
                // reported and loading continues.
                LoadVer();
            }
            catch (Exception ex)
            {
                EventCenter.Raise(ex.Message, "Exception at Form Load");
            }
            // Saving runs before loading on each Load, so the English table matches the current
            // layout before any translation is applied.
            SaveUILanguage();
            LoadUILanguage();
            if (gIO.isRemote)
            {
                // The title shows firmware as four hex digits: Firmware 0xB107 with ID "7041"
                // gives "7041 Firmware[B107]". Remote modules keep the firmware and add the
                // offline tag, while local offline modules show only the ID.
                this.Text = ID + " Firmware[" + Firmware.ToString("X4") + "] [Offline Configuration]";
            }
            else if(gIO.isOffline && !gIO.isRemote)
                this.Text = ID + " [Offline Configuration]";
            else
            {
                this.Text = ID + " Firmware[" + Firmware.ToString("X4") + "]";
            }
            // Starts on the first remaining tab, which is Configuration because it is never
            // removed.
            tabDIO.SelectedIndex = 0;
            // EventCenter is given the module ID and window handle once loading is done.
            EventCenter.ActivatedEvent(this.ID, this.Handle);

        }

        private void btnExit_Click(object sender, System.EventArgs e)
        {
            // Clearing runFlag ends RunMonitor after its current pass; Close then raises Closing.
            runFlag = false;
            this.Close();
        }
        /// <summary>
        /// When UI was closing, release resource.Create Det Log File.If protocol Logging is true, Create log file.
        /// </summary>
        private void frmDIO_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Clearing activated here silences OnConfigEvent and OnExceptionMessage for any
            // message raised during shutdown.
            runFlag = false;
            activated = false;

            if (Utility.LogProtocol)
            {
                // The command log file is named from the ID and the hex firmware, such as
                // "7041_B107.csv", and placed in Document.logPath.
                gIO.SaveServiceCmd(Document.logPath, ID + "_" + Firmware.ToString("X4") + ".csv", ID);
                ModTable.UpdateModbusRegisterSupportModuleList();
            }
        }

        /// <summary>
        /// Sixteen-byte buffer that UpdateDipSwitch refills on each pass; for Z and "20" modules it
        /// is then handed to ConfigCtrl.
        /// </summary>
        private byte[] dipArray = new byte[16];
        /// <summary>
        /// Polls switches, inputs, latches, counters, outputs and watchdog in a loop on the UI
        /// thread until runFlag is cleared. Short sleeps separate successive module requests, and
        /// DoEvents keeps the window responsive. step records the last stage reached, so the
        /// exception popup names where a poll failed, and the loop continues afterwards. A failure
        /// repeated on every pass is shown once, and messages are still pumped after it.
        /// </summary>
        private void RunMonitor()
        {
            // step starts at 0, so a failure in the first DIP switch read is reported as Step 0.
            int step = 0;
            // Shared by reference with UpdateDipSwitch and raised here when the software/hardware
            // mode flips.
            bool checkFlag = false;
            while (runFlag)
            {
                try
                {
                    //Modified for ZT-series on February 24, 2012
                    if (hasDipSW)
                    {
                        step = 0;
                        // Besides dipArray, this call refreshes the four hardware fields by
                        // reference on every pass.
                        dipSW.UpdateDipSwitch(dipArray, ref hardwareAddress, ref hardwareConfig, ref hardwareFormat, ref hardwareTypeCode, ref checkFlag);
                        step = 1;
                        //Added for ZT-series dipsw info on February 24, 2012
                        if (gIO.module.ID.Substring(0, 1) == "Z" || gIO.module.ID.Substring(0, 2) == "20")
                        {
                            step = 4;
                            bool newSoftwareFlag = ioConfig.UpdateZTSoftwareConfig(dipArray);
                            // A change of mode since the previous pass sets checkFlag, which the
                            // next UpdateDipSwitch call receives.
                            if (newSoftwareFlag != preSoftwareFlag)
                            {
                                checkFlag = true;
                                preSoftwareFlag = newSoftwareFlag;
                            }
                            // On this path hardwareConfig is set to the inverse of the software
                            // flag just read.
                            hardwareConfig = !newSoftwareFlag;
                        }
                        step = 5;
                    }
                    if (hasDI)
                    {
                        // step is not updated before this call, so a failure in UpdateDI reports
                        // the step left by the preceding stage or pass: 5 with a DIP switch, or
                        // the last step of the previous pass without one.
                        di.UpdateDI();
                        step = 6;
                        // Two-millisecond pauses separate successive requests to the module.
                        Thread.Sleep(2);

                        diLatch.UpdateDILatch();
                        Thread.Sleep(2);

                        step = 7;
                        diCnt.UpdateCnt();
                        Thread.Sleep(2);
                    }
                    if (hasDO)
                    {
                        step = 8;
                        this.doCtrl.UpdateDO();
                    }
                    Thread.Sleep(2);//for Slot7017
                    if (hasWDT)
                    {
                        step = 9;
                        wdt.UpdateWDT();
                    }
                    Thread.Sleep(2);//for Slot7017
                    Application.DoEvents();
                    // Clearing the key after a clean pass lets the same error pop up again if it
                    // returns later.
                    shownException = null;

                }
                catch (Exception ex)
                {
                    // The key joins the message and the step: text X at step 6 gives "X6". The
                    // same text at a different step is therefore still shown.
                    if (ex.Message + step != shownException)
                        MessageBox.Show(ex.Message, "Exception happened at Step " + step);
                    shownException = ex.Message + step;
                    Application.DoEvents();
                }
            }
        }

        /// <summary>
        /// RunMonitor blocks here until runFlag becomes false. The frmActivated guard, never cleared,
        /// stops a second loop: from a re-entrant Activated event raised while DoEvents pumps, or
        /// from one that follows Closing (which clears activated).
        /// Events are unsubscribed only after the loop exits.
        /// </summary>
        private void frmDIO_Activated(object sender, System.EventArgs e)
        {
            try
            {
                if (!frmActivated)
                {
                    frmActivated = true;
                    runFlag = true;
                    activated = true;
                    RunMonitor();

                    EventCenter.doConfigEvent -= new LANNOTRA.EventCenter.ConfigEventHandler(OnConfigEvent);
                    EventCenter.ExceptionEvent -= new LANNOTRA.EventCenter.ExceptionHandler(OnExceptionMessage);
                    EventCenter.ProtocolChangedEvent -= new LANNOTRA.EventCenter.ProtocolChangedHandler(OnProtocolChanged);
                }
            }
            catch (Exception ex)
            {
                // If an exception escapes the loop, polling stops and the error is reported; the
                // three EventCenter handlers then stay subscribed.
                runFlag = false;
                EventCenter.Raise(ex.Message, "Run Monitor Error");
            }
        }

        /// <summary>
        /// 64 (0x40) is the DIO type code passed to UpdateModuleConfig. A non-zero return stops
        /// polling and closes the form. Otherwise remote modules also receive the ini comments.
        /// </summary>
        private void btnSetting_Click(object sender, System.EventArgs e)
        {
            short ret = ioConfig.UpdateModuleConfig(64);
            if (ret != 0)
            {
                runFlag = false;
                this.Close();
            }
            else if (gIO.isRemote && iniCtrl != null)
            {
                iniCtrl.ToRemote();
            }
        }


#region Component Designer generated code
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            // InitializeComponent never assigns components, so it stays null and only base.Dispose
            // does any work here.
            if( disposing )
            {
                if (components != null) 
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }
        /// <summary>
        /// Designer layout: eight tab pages of 643 by 287, in the order Configuration, DO, Host
        /// WDT, DI, DI Latch, DI Counter, Event Log, About. The constructor later removes the pages
        /// a module does not need and fills the rest.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UI_DIO));
            this.tbDI = new System.Windows.Forms.TabPage();
            this.tabDIO = new System.Windows.Forms.TabControl();
            this.tbConfiguration = new System.Windows.Forms.TabPage();
            this.btnSetting = new System.Windows.Forms.Button();
            this.tbDO = new System.Windows.Forms.TabPage();
            this.tbWDT = new System.Windows.Forms.TabPage();
            this.tbDILatch = new System.Windows.Forms.TabPage();
            this.tbDICnt = new System.Windows.Forms.TabPage();
            this.tbEvent = new System.Windows.Forms.TabPage();
            this.ckLogOption = new System.Windows.Forms.CheckBox();
            this.lstEvent = new System.Windows.Forms.ListBox();
            this.btnSaveEvent = new System.Windows.Forms.Button();
            this.btnClear = new System.Windows.Forms.Button();
            this.tbAbout = new System.Windows.Forms.TabPage();
            this.lstAbout = new System.Windows.Forms.ListBox();
            this.btnExit = new System.Windows.Forms.Button();
            this.statusBar = new System.Windows.Forms.StatusBar();
            this.tabDIO.SuspendLayout();
            this.tbConfiguration.SuspendLayout();
            this.tbEvent.SuspendLayout();
            this.tbAbout.SuspendLayout();
            this.SuspendLayout();
            //
            // tbDI
            //
            this.tbDI.Location = new System.Drawing.Point(4, 25);
            this.tbDI.Name = "tbDI";
            this.tbDI.Size = new System.Drawing.Size(643, 287);
            this.tbDI.Text = "DI";
            //
            // tabDIO
            //
            this.tabDIO.Controls.Add(this.tbConfiguration);
            this.tabDIO.Controls.Add(this.tbDO);
            this.tabDIO.Controls.Add(this.tbWDT);
            this.tabDIO.Controls.Add(this.tbDI);
            this.tabDIO.Controls.Add(this.tbDILatch);
            this.tabDIO.Controls.Add(this.tbDICnt);
            this.tabDIO.Controls.Add(this.tbEvent);
            this.tabDIO.Controls.Add(this.tbAbout);
            this.tabDIO.Location = new System.Drawing.Point(3, 6);
            this.tabDIO.Name = "tabDIO";
            this.tabDIO.SelectedIndex = 0;
            this.tabDIO.Size = new System.Drawing.Size(651, 316);
            this.tabDIO.TabIndex = 48;
            //
            // tbConfiguration
            //
            this.tbConfiguration.Controls.Add(this.btnSetting);
            this.tbConfiguration.Location = new System.Drawing.Point(4, 25);
            this.tbConfiguration.Name = "tbConfiguration";
            this.tbConfiguration.Size = new System.Drawing.Size(643, 287);
            this.tbConfiguration.Text = "Configuration";
            //
            // btnSetting
            //
            this.btnSetting.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Bold);
            this.btnSetting.Location = new System.Drawing.Point(300, 231);
            this.btnSetting.Name = "btnSetting";
            this.btnSetting.Size = new System.Drawing.Size(228, 27);
            this.btnSetting.TabIndex = 60;
            this.btnSetting.Text = "Set Module Configurations";
            this.btnSetting.Click += new System.EventHandler(this.btnSetting_Click);
            //
            // tbDO
            //
            this.tbDO.Location = new System.Drawing.Point(4, 25);
            this.tbDO.Name = "tbDO";
            this.tbDO.Size = new System.Drawing.Size(643, 287);
            this.tbDO.Text = "DO";
            //
            // tbWDT
            //
            this.tbWDT.Location = new System.Drawing.Point(4, 25);
            this.tbWDT.Name = "tbWDT";
            this.tbWDT.Size = new System.Drawing.Size(643, 287);
            this.tbWDT.Text = "Host WDT";
            //
            // tbDILatch
            //
            this.tbDILatch.Location = new System.Drawing.Point(4, 25);
            this.tbDILatch.Name = "tbDILatch";
            this.tbDILatch.Size = new System.Drawing.Size(643, 287);
            this.tbDILatch.Text = "DI Latch";
            //
            // tbDICnt
            //
            this.tbDICnt.Location = new System.Drawing.Point(4, 25);
            this.tbDICnt.Name = "tbDICnt";
            this.tbDICnt.Size = new System.Drawing.Size(643, 287);
            this.tbDICnt.Text = "DI Counter";
            //
            // tbEvent
            //
            this.tbEvent.Controls.Add(this.ckLogOption);
            this.tbEvent.Controls.Add(this.lstEvent);
            this.tbEvent.Controls.Add(this.btnSaveEvent);
            this.tbEvent.Controls.Add(this.btnClear);
            this.tbEvent.Location = new System.Drawing.Point(4, 25);
            this.tbEvent.Name = "tbEvent";
            this.tbEvent.Size = new System.Drawing.Size(643, 287);
            this.tbEvent.Text = "Event Log";
            //
            // ckLogOption
            //
            this.ckLogOption.Location = new System.Drawing.Point(234, 251);
            this.ckLogOption.Name = "ckLogOption";
            this.ckLogOption.Size = new System.Drawing.Size(147, 15);
            this.ckLogOption.TabIndex = 112;
            this.ckLogOption.Text = "Log All Commands";
            //
            // lstEvent
            //
            this.lstEvent.Location = new System.Drawing.Point(3, 3);
            this.lstEvent.Name = "lstEvent";
            this.lstEvent.Size = new System.Drawing.Size(580, 242);
            this.lstEvent.TabIndex = 109;
            //
            // btnSaveEvent
            //
            this.btnSaveEvent.Location = new System.Drawing.Point(3, 251);
            this.btnSaveEvent.Name = "btnSaveEvent";
            this.btnSaveEvent.Size = new System.Drawing.Size(177, 23);
            this.btnSaveEvent.TabIndex = 111;
            this.btnSaveEvent.Text = "Save to path\\log_report\\";
            this.btnSaveEvent.Click += new System.EventHandler(this.btnSaveEvent_Click);
            //
            // btnClear
            //
            this.btnClear.Location = new System.Drawing.Point(413, 251);
            this.btnClear.Name = "btnClear";
            this.btnClear.Size = new System.Drawing.Size(102, 23);
            this.btnClear.TabIndex = 107;
            this.btnClear.Text = "Clear";
            this.btnClear.Click += new System.EventHandler(this.btnClear_Click);
            //
            // tbAbout
            //
            this.tbAbout.Controls.Add(this.lstAbout);
            this.tbAbout.Location = new System.Drawing.Point(4, 25);
            this.tbAbout.Name = "tbAbout";
            this.tbAbout.Size = new System.Drawing.Size(643, 287);
            this.tbAbout.Text = "About";
            //
            // lstAbout
            //
            this.lstAbout.Location = new System.Drawing.Point(15, 11);
            this.lstAbout.Name = "lstAbout";
            this.lstAbout.Size = new System.Drawing.Size(615, 242);
            this.lstAbout.TabIndex = 0;
            //
            // btnExit
            //
            this.btnExit.Location = new System.Drawing.Point(7, 328);
            this.btnExit.Name = "btnExit";
            this.btnExit.Size = new System.Drawing.Size(74, 24);
            this.btnExit.TabIndex = 47;
            this.btnExit.Text = "Exit";
            this.btnExit.Click += new System.EventHandler(this.btnExit_Click);
            //
            // statusBar
            //
            this.statusBar.Location = new System.Drawing.Point(0, 358);
            this.statusBar.Name = "statusBar";
            this.statusBar.Size = new System.Drawing.Size(657, 24);
            //
            // UI_DIO
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(657, 382);
            this.Controls.Add(this.statusBar);
            this.Controls.Add(this.tabDIO);
            this.Controls.Add(this.btnExit);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "UI_DIO";
            this.Text = "frmDIO";
            this.Load += new System.EventHandler(this.frmDIO_Load);
            this.Activated += new System.EventHandler(this.frmDIO_Activated);
            this.Closing += new System.ComponentModel.CancelEventHandler(this.frmDIO_Closing);
            this.tabDIO.ResumeLayout(false);
            this.tbConfiguration.ResumeLayout(false);
            this.tbEvent.ResumeLayout(false);
            this.tbAbout.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// Converts the module's raw firmware value through Utility.ToFirmware. The result is the
        /// integer the hex thresholds compare against and the value the title prints with X4.
        /// </summary>
        public int Firmware
        {
            get
            {
                return Utility.ToFirmware(gIO.module.Firmware);
            }
        }

        /// <summary>
        /// Each list line is passed to Document.TLog under the module ID, one call per line; the
        /// list itself is left intact.
        /// </summary>
        private void btnSaveEvent_Click(object sender, System.EventArgs e)
        {
            try
            {
                for (int i = 0; i < this.lstEvent.Items.Count; i++)
                {
                    Document.TLog(this.ID, this.lstEvent.Items[i].ToString());
                }
                this.statusBar.Text = "Save Event Log OK";
            }
            catch (Exception ex)
            {
                EventCenter.Raise(ex.Message, "Exception at SaveEventMessage");
            }
        }

        private void btnClear_Click(object sender, System.EventArgs e)
        {
            this.lstEvent.Items.Clear();
        }

        /// <summary>
        /// Set once in the constructor from the executing assembly and shown first by LoadVer.
        /// </summary>
        public string assemName = string.Empty;
        public string assemVer = string.Empty;

        /// <summary>
        /// Relies on the constructor's channel counts and flags. doCtrl, di, diCnt and diLatch are
        /// read only when the matching channel count is positive. wdt is read only with hasWDT,
        /// dipSW only with hasDipSW, and iniCtrl only for remote modules where it exists.
        /// </summary>
        private void LoadVer()
        {
            this.lstAbout.Items.Add(assemName +".dll Version :" + assemVer);
            
            //CIO
            this.lstAbout.Items.Add(IOModule.assemName + ".dll Version :" + IOModule.assemVer);

            //General
            this.lstAbout.Items.Add(Utility.assemName + ".dll Version :" + Utility.assemVer);

            if(gIO.module.doCh >0)
            {
                //DOCtrl 
                this.lstAbout.Items.Add(doCtrl.assemName + ".dll Version :" + doCtrl.assemVer);
                if (hasWDT)
                {
                    //WDTCtrl
                    this.lstAbout.Items.Add(wdt.assemName + ".dll Version :" + wdt.assemVer);
                }
            }
            if (gIO.module.diCh > 0)
            {
                //DICtrl
                this.lstAbout.Items.Add(di.assemName + ".dll Version :" + di.assemVer);
                //DICntCtrl
                this.lstAbout.Items.Add(diCnt.assemName + ".dll Version :" + diCnt.assemVer);
                //DILatchCtrl
                this.lstAbout.Items.Add(diLatch.assemName + ".dll Version :" + diLatch.assemVer);
            }


            //ConfigCtrl
            this.lstAbout.Items.Add(ioConfig.assemName + ".dll Version :" + ioConfig.assemVer);

            if (hasDipSW)
            {
                //DipSW
                this.lstAbout.Items.Add(dipSW.assemName + ".dll Version :" + dipSW.assemVer);
            }

            if (gIO.isRemote && iniCtrl != null)
            {
                //iniCtrl
                this.lstAbout.Items.Add(iniCtrl.assemName + ".dll Version :" + iniCtrl.assemVer);
            }
        }

        #region private
        /// <summary>
        /// Module ID
        /// </summary>
        public string ID
        {
            // Many checks above call Substring(0, 1), (0, 2) or (0, 4) on this value; the
            // four-character ones are guarded by an ID.Length >= 4 test.
            get
            {
                return gIO.module.ID;
            }
        }
        /// <summary>
        /// DO channels
        /// </summary>
        public short DOCh
        {
            // The channel counts come straight from the module. A count of zero removes the
            // matching tabs and skips creating their controls.
            get
            {
                return gIO.module.doCh;
            }
        }
        /// <summary>
        /// DI channels
        /// </summary>
        public short DICh
        {
            get
            {
                return gIO.module.diCh;
            }
        }
        private byte useTT;
        private byte useFF;

        /// <summary>
        /// Set only by InitDO; it guards polling of doCtrl.
        /// </summary>
        bool hasDO = false;
        /// <summary>
        /// enableDI
        /// </summary>
        bool hasDI = false;
        /// <summary>
        /// enableDILatch
        /// </summary>
        bool hasDILatch = false;
        /// <summary>
        /// enableWDT
        /// </summary>
        bool hasWDT = false;

        bool hasCnt = false;

        /// <summary>
        /// Set on first activation and never cleared, so the polling loop runs at most once per
        /// form.
        /// </summary>
        bool frmActivated = false;
        /// <summary>
        /// True only while the loop is meant to run; it gates all three EventCenter handlers.
        /// </summary>
        bool activated = false;
        /// <summary>
        /// Read at the top of each RunMonitor pass. Exit, Closing, grade 2 events, a failing
        /// setting write or an exception escaping the loop clear it.
        /// </summary>
        bool runFlag = false;
        /// <summary>
        /// Message text plus step number of the last popup, or null after a clean pass.
        /// </summary>
        string shownException = null;

        /// <summary>
        /// Copied from the constructor's ifOffline and passed to every child control.
        /// </summary>
        bool OfflineFlag = false;

        //Following For Parity and Delay
        private bool supportParity = false;
        /// <summary>
        /// Set by the constructor rules and handed to ConfigCtrl together with supportParity.
        /// </summary>
        private bool supportDelay = false;
        //Following for ModbusMasterSettingEngineerMode
        private bool supportModbusEngineer = false;
        //Following for 87P7000 line ModuleTypeCode
        private bool supportModuleTypeCode = false;

        #region Modified for ZT-series Configuration on February 24, 2012
        //Add new dipsw control on February 19, 2012
        private dipSwCtrl dipSW;
        /// <summary>
        /// True only for ZT modules that pass the firmware rule. It gates dipSW creation, its
        /// polling and its About line.
        /// </summary>
        private bool hasDipSW = false;

        /// <summary>
        /// hardware address of current setting by ZT-series(hardware switch)
        /// </summary>
        private int hardwareAddress = 0;
        /// <summary>
        /// hardware config of current setting by ZT-series(hardware switch)
        /// </summary>
        private bool hardwareConfig = false;
        /// <summary>
        /// hardware format of current setting by ZT-series(hardware switch)
        /// </summary>
        private int hardwareFormat = 0;
        /// <summary>
        /// hardware typecode of current setting by ZT-series(hardware switch)
        /// </summary>
        private int hardwareTypeCode = 0;

        /// <summary>
        /// Record whether the software setting enabled , FALSE if Hardware , TRUE if Software
        /// </summary>
        private bool enableSoftwareConfig = false;
        /// <summary>
        /// previous software setting enabled , FALSE if Hardware , TRUE if Software
        /// </summary>
        private bool preSoftwareFlag = false;
        #endregion

#endregion

    }
}
