/*
 * Shows and changes Windows Firewall state on the local machine through the firewall COM manager,
 * WMI and netsh. The constructor fills the window by running the refresh handler, which reads the
 * current profile's enabled flag and lists the Security Center firewall products. The enable
 * button picks a netsh command from the version passed to SetWindowsVersion, then pauses and
 * refreshes. Each query helper creates a fresh manager object, and the only COM object kept
 * between calls is the profile that SetProfile stores.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using NetFwTypeLib;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Management;
using System.Diagnostics;
using System.Threading;

namespace Smooth_Stepper_Config_App {
    /// <summary>
    /// Interaction logic for FirewallWindow.xaml
    /// </summary>
    public partial class FirewallWindow : Window {
        /// <summary>
        /// Class ID that GetFirewallManager and GetInstance("INetFwMgr") pass to
        /// Type.GetTypeFromCLSID; the created object is cast to INetFwMgr.
        /// </summary>
        private const string CLSID_FIREWALL_MANAGER = "{304CE942-6E39-40D8-943A-B913C40C9CD4}";

        /// <summary>
        /// Set only by SetProfile; holds the profile that was current at that call and is not
        /// reread afterwards.
        /// </summary>
        private NetFwTypeLib.INetFwProfile fwProfile;

        /// <summary>
        /// Creates a new COM manager object on each call rather than reusing one.
        /// </summary>
        private static NetFwTypeLib.INetFwMgr GetFirewallManager() {
            Type objectType = Type.GetTypeFromCLSID(new Guid(CLSID_FIREWALL_MANAGER));
            return Activator.CreateInstance(objectType) as NetFwTypeLib.INetFwMgr;
        }

        /// <summary>
        /// Reads the enabled flag of whichever profile is current now, not of every profile; COM
        /// errors reach the caller, and the refresh handler catches them.
        /// </summary>
        public bool GetFirewallEnabled() {
            NetFwTypeLib.INetFwMgr firewallManager = GetFirewallManager();
            return firewallManager.LocalPolicy.CurrentProfile.FirewallEnabled;
        }

        /// <summary>
        /// Only the current profile changes; the other profiles keep their state.
        /// </summary>
        public void SetFirewallEnabled(bool SetFirewallState) {
            NetFwTypeLib.INetFwMgr firewallManager = GetFirewallManager();
            firewallManager.LocalPolicy.CurrentProfile.FirewallEnabled = SetFirewallState;
        }

        /// <summary>
        /// Stays UNKNOWN until SetWindowsVersion is called, and while it does, the enable button
        /// runs no netsh command.
        /// </summary>
        private WINDOWS_VERSION WindowsVersion = WINDOWS_VERSION.UNKNOWN;

        public void SetWindowsVersion(WINDOWS_VERSION WinVer) {
            WindowsVersion = WinVer;
        }

        private int[] portsSocket = new int[] { 777, 3306 };
        private string[] portsName = new string[] { "A Test Port Name 1", "A Test Port Name 2" };

        public FirewallWindow() {
            // Must come before the refresh, because the refresh writes into the named text blocks;
            // the null sender and args are fine since the handler reads neither.
            InitializeComponent();
            this.Title = "Firewall Settings";
            btnClickedRefreshStatus(null, null);
            this.Topmost = true;
        }

        /// <summary>
        /// Returns true only when the firewall is enabled and an authorized application's Name
        /// equals appName exactly (ordinal, case-sensitive). A disabled firewall gives false
        /// without searching, and a COM error shows a message box and also gives false.
        /// </summary>
        protected internal bool isAppFound(string appName) {
            bool appFound = false;
            Type fwMgrType = null;
            NetFwTypeLib.INetFwMgr fwMgr = null;
            NetFwTypeLib.INetFwAuthorizedApplications fwApps = null;
            NetFwTypeLib.INetFwAuthorizedApplication fwApp = null;
            try {               
                fwMgrType = Type.GetTypeFromProgID("HNetCfg.FwMgr");
                fwMgr = Activator.CreateInstance(fwMgrType) as INetFwMgr;
                if (fwMgr.LocalPolicy.CurrentProfile.FirewallEnabled) {
                    fwApps = fwMgr.LocalPolicy.CurrentProfile.AuthorizedApplications;
                    System.Collections.IEnumerator AppsEnumerator = fwApps.GetEnumerator();
                    while (AppsEnumerator.MoveNext()) {
                        fwApp = AppsEnumerator.Current as INetFwAuthorizedApplication;
                        if (fwApp.Name == appName) {
                            appFound = true;
                            break;
                        }
                    }
                }
            }
            catch (Exception e) {
                MessageBox.Show(e.Message);
            } finally {
                if (fwMgrType != null) {
                    fwMgrType = null;
                }

                if (fwMgr != null) {
                    fwMgr = null;
                }

                if (fwApps != null) {
                    fwApps = null;
                }

                if (fwApp != null) {
                    fwApp = null;
                }
            }
            return appFound;
        }

        /// <summary>
        /// Searches the current profile's globally open ports whether or not the firewall is
        /// enabled, and matches on the port number alone, regardless of protocol. Errors show a
        /// message box and give false.
        /// </summary>
        protected internal bool isPortFound(int portNumber) {
            bool portFound = false;
            NetFwTypeLib.INetFwOpenPorts fwOpenPorts = null;
            Type fwMgrType = null;
            NetFwTypeLib.INetFwMgr fwMgr = null;
            NetFwTypeLib.INetFwOpenPort fwOpenPort = null;
            
            try {
                fwMgrType = Type.GetTypeFromProgID("HNetCfg.FwMgr");
                fwMgr = Activator.CreateInstance(fwMgrType) as INetFwMgr;
                fwOpenPorts = fwMgr.LocalPolicy.CurrentProfile.GloballyOpenPorts;
                System.Collections.IEnumerator OpenPortsEnumerator = fwOpenPorts.GetEnumerator();
                while (OpenPortsEnumerator.MoveNext()) {
                    fwOpenPort = OpenPortsEnumerator.Current as INetFwOpenPort;
                    if (fwOpenPort.Port == portNumber) {
                        portFound = true;
                        break;
                    }
                }
            }
            catch (Exception e) {
                MessageBox.Show(e.Message);
            } finally {
                if (fwOpenPorts != null) {
                    fwOpenPorts = null;
                }

                if (fwMgrType != null) {
                    fwMgrType = null;
                }

                if (fwMgr != null) {
                    fwMgr = null;
                }

                if (fwOpenPort != null) {
                    fwOpenPort = null;
                }
            }
            return portFound;
        }

        /// <summary>
        /// Caches the current profile in fwProfile; on failure a message box appears and fwProfile
        /// keeps its earlier value, which is null if it was never set.
        /// </summary>
        protected internal void SetProfile() {
            NetFwTypeLib.INetFwMgr fwMgr = null;
            NetFwTypeLib.INetFwPolicy fwPolicy = null;

            try {
                fwMgr = this.GetInstance("INetFwMgr") as NetFwTypeLib.INetFwMgr;
                fwPolicy = fwMgr.LocalPolicy;

            fwProfile = fwPolicy.CurrentProfile;

            }
            catch (Exception e) {
                MessageBox.Show(e.Message);
            } finally {
                if (fwMgr != null) {
                    fwMgr = null;
                }

                if (fwPolicy != null) {
                    fwPolicy = null;
                }
            }
        }

        /// <summary>
        /// Maps a short name to a COM class and creates it; any other name returns null without
        /// creating anything, so callers must check for null.
        /// </summary>
        protected internal object GetInstance(string typeName) {
            Type type = null;
            switch (typeName) {
                case "INetFwMgr":
                    type = Type.GetTypeFromCLSID(new Guid(CLSID_FIREWALL_MANAGER));
                    return Activator.CreateInstance(type);
                case "INetAuthApp":
                    type = Type.GetTypeFromCLSID(new Guid("{EC9846B3-2762-4A6B-A214-6ACB603462D2}"));
                    return Activator.CreateInstance(type);
                case "INetOpenPort":
                    type = Type.GetTypeFromCLSID(new Guid("{0CA545C6-37AD-4A6C-BF92-9F7610067EF5}"));
                    return Activator.CreateInstance(type);
            }
            return null;
        }
        
        /// <summary>
        /// XP gets the older netsh firewall context and the listed later versions get the
        /// advfirewall context; UNKNOWN or any other value sends nothing, but the status is still
        /// refreshed.
        /// </summary>
        private void btnClickedEnableWindowsFirewall(object sender, RoutedEventArgs e) {
            if (WindowsVersion != WINDOWS_VERSION.UNKNOWN) {
                if (WindowsVersion == WINDOWS_VERSION.XP) {
                    string title = "Enable Firewall";
                    SendCommand(title, "firewall set opmode mode=enable exceptions=enable " + "profile=all ");
                } else if (WindowsVersion == WINDOWS_VERSION.VISTA_OR_SERVER_2008 
                    || WindowsVersion == WINDOWS_VERSION.W10
                    || WindowsVersion == WINDOWS_VERSION.W7_OR_SERVER_2008_R2
                    || WindowsVersion == WINDOWS_VERSION.W8_0_OR_SERVER_2012
                    || WindowsVersion == WINDOWS_VERSION.W8_1_OR_SERVER_2012_R2) {
                    string title = "Enable firewall";
                    SendCommand(title,
                        "advfirewall set allprofiles state " +
                            "on ");
                }
            }
            // SendCommand does not wait for netsh, so this half-second pause on the UI thread is
            // all that lets the change land before the status is reread; a slower netsh leaves the
            // old state shown until the next refresh.
            Thread.Sleep(500);
            btnClickedRefreshStatus(null, null);
        }

        /// <summary>
        /// Starts netsh without waiting for it to exit or reading its output, and swallows every
        /// exception, so the caller cannot tell whether the command ran.
        /// </summary>
        private void SendCommand(string title, string command) {
            try {
                System.Diagnostics.Process p = new System.Diagnostics.Process();
                System.Diagnostics.ProcessStartInfo info = new System.Diagnostics.ProcessStartInfo("netsh", "");
                info.Arguments = command + " ";
                info.UseShellExecute = false;
                p.StartInfo = info;
                p.StartInfo.RedirectStandardOutput = true;
                p.Start();
            }
            catch {
            }
        }

        private void btnClickedRefreshStatus(object sender, RoutedEventArgs e) {
            // A COM failure here, such as a stopped firewall service, is shown in place of the
            // state, so the window still opens and the products are still listed.
            try {
                if (GetFirewallEnabled()) {
                    WindowsFirewallEnabled.Text = "Windows Firewall Enabled";
                } else {
                    WindowsFirewallEnabled.Text = "Windows Firewall DISABLED";
                }
            }
            catch (Exception ex) {
                WindowsFirewallEnabled.Text = ex.Message;
            }
            try {
                // Major version 6 and later query SecurityCenter2, and 5 and below query
                // SecurityCenter; the product fields read below differ by version in the same way.
                string securityCenterNamespace = System.Environment.OSVersion.Version.Major > 5 ? "SecurityCenter2" : "SecurityCenter";
                ManagementScope scope = new ManagementScope(String.Format("\\\\{0}\\root\\{1}", "localhost", securityCenterNamespace), null);
                scope.Connect();
                ObjectQuery query = new ObjectQuery("SELECT * FROM FirewallProduct");
                ManagementObjectSearcher searcher =
                  new ManagementObjectSearcher(scope, query);

                // Cleared before the loop so that repeated refreshes do not append to the previous
                // list; a failure before this line, such as in Connect, leaves the old list in
                // place.
                OtherSoftware.Text = "";
                 
                foreach (ManagementObject firewall in searcher.Get()) {
                    OtherSoftware.Text += "Firewall Name: " + firewall["displayName"] + "\r\n"
                    + "\t";

                    // Below version 6 the product reports a plain enabled field; from 6 on, the
                    // state is packed into productState and decoded one byte at a time.
                    if (System.Environment.OSVersion.Version.Major < 6) {
                        OtherSoftware.Text += "Enabled: " + (firewall["enabled"]) + "\r\n"
                        + "\t";
                    } else {
                        // Example: productState 266240 is 0x041000, which gives type 0x04
                        // (AntiVirus), status 0x10 (Running) and update byte 0x00 (Yes). A missing
                        // value converts to 0, which reads as type None, status Disabled, updated
                        // Yes.
                        int productState = Convert.ToInt32(firewall["productState"]);
                        int dwProductType = (productState >> 16) & 0xFF;
                        int dwProductStatus = (productState >> 8) & 0xFF;
                        int dwProductUpto = (productState >> 0) & 0xFF;
                        // Only the exact single values listed match; a byte with several bits set
                        // falls to the default text.
                        switch (dwProductType) {
                            case 0x01:
                                OtherSoftware.Text += "Type: Firewall" + "\r\n"
                                + "\t";
                                break;
                            case 0x02:
                                OtherSoftware.Text += "Type: Auto Update Settings" + "\r\n"
                                + "\t";
                                break;
                            case 0x04:
                                OtherSoftware.Text += "Type: AntiVirus" + "\r\n"
                                + "\t";
                                break;
                            case 0x08:
                                OtherSoftware.Text += "Type: AntiSpyware" + "\r\n"
                                + "\t";
                                break;
                            case 0x10:
                                OtherSoftware.Text += "Type: Internet Settings" + "\r\n"
                                + "\t";
                                break;
                            case 0x20:
                                OtherSoftware.Text += "Type: User Account Control" + "\r\n"
                                + "\t";
                                break;
                            case 0x40:
                                OtherSoftware.Text += "Type: Service" + "\r\n"
                                + "\t";
                                break;
                            case 0:
                                OtherSoftware.Text += "Type: None" + "\r\n"
                                + "\t";
                                break;
                            default:
                                OtherSoftware.Text += "Type: Unanticipated response" + "\r\n"
                                + "\t";
                                break;
                        }

                        switch (dwProductStatus) {
                            case 0x00:
                                OtherSoftware.Text += "Status: Disabled" + "\r\n"
                                + "\t";
                                break;
                            case 0x01:
                                OtherSoftware.Text += "Status: Unknown" + "\r\n"
                                + "\t";
                                break;
                            case 0x10:
                                OtherSoftware.Text += "Status: Running" + "\r\n"
                                + "\t";
                                break;
                            default:
                                OtherSoftware.Text += "Status: Unanticipated response" + "\r\n"
                                + "\t";
                                break;
                        }

                        switch (dwProductUpto) {
                            case 0x10:
                                OtherSoftware.Text += "Updated? Old Definitions" + "\r\n"
                                + "\t";
                                break;
                            case 0x00:
                                OtherSoftware.Text += "Updated? Yes " + "\r\n"
                                + "\t";
                                break;
                            default:
                                OtherSoftware.Text += "Updated? Unanticipated response" + "\r\n"
                                + "\t";
                                break;
                        }

                        // Also shows the raw value in decimal, so bytes that reached a default
                        // case can be checked by hand.
                        OtherSoftware.Text += "State: " + firewall["productState"] + "\r\n"
                        + "\t";
                    }
                    OtherSoftware.Text += "\r\n" + "\r\n";
                }
            }
            catch (Exception ex) {
                // WMI failures go only to the console, so the window shows no sign of them; the
                // firewall line is unaffected because it has its own try.
                Console.WriteLine(String.Format("Exception {0} Trace {1}", ex.Message, ex.StackTrace));
            }
        }
    }
}
