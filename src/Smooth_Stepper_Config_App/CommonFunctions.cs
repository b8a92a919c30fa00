using System;
using System.Diagnostics;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Windows;
using System.Reflection;

namespace Smooth_Stepper_Config_App
{
    /// <summary>
    /// The Windows versions that DetermineWindowsVersion tells apart
    /// </summary>
    public enum WINDOWS_VERSION
    {
        UNKNOWN,
        PRE_XP,
        XP,
        VISTA_OR_SERVER_2008,
        W7_OR_SERVER_2008_R2,
        W8_0_OR_SERVER_2012,
        W8_1_OR_SERVER_2012_R2,
        W10
    };

    /// <summary>
    /// Windows version detection and firewall exception helpers
    /// </summary>
    public class CommonFunctions
    {

        /// <summary>
        /// Static, so one detection is shared by every CommonFunctions instance. It stays UNKNOWN
        /// until DetermineWindowsVersion runs.
        /// </summary>
        static WINDOWS_VERSION WindowsVersion = WINDOWS_VERSION.UNKNOWN;


        public WINDOWS_VERSION GetWindowsVersion()
        {
            return WindowsVersion;
        }

        /// <summary>
        /// The checks run in this order: not XP-or-later gives PRE_XP, below Vista gives XP, and
        /// major 10 or above gives W10. Only 6.x reaches the minor-number checks, so 6.3 and
        /// anything above it maps to 8.1.
        /// </summary>
        public WINDOWS_VERSION DetermineWindowsVersion()
        {

            if (!IsWinXPOrHigher())
            {
                WindowsVersion = WINDOWS_VERSION.PRE_XP;
            }
            else if (!IsWinVistaOrHigher())
            {
                WindowsVersion = WINDOWS_VERSION.XP;
            }
            else if (IsWin10OrHigher())
            {
                WindowsVersion = WINDOWS_VERSION.W10;
            }
            else
            {
                System.OperatingSystem osInfo = System.Environment.OSVersion;
                // determine OS according to version number
                if (osInfo.Platform == System.PlatformID.Win32NT && (osInfo.Version.Major >= 6))
                {
                    if (osInfo.Version.Minor == 0)
                    {  
                        WindowsVersion = WINDOWS_VERSION.VISTA_OR_SERVER_2008;
                    }
                    else if (osInfo.Version.Minor == 1)
                    { 
                        WindowsVersion = WINDOWS_VERSION.W7_OR_SERVER_2008_R2;
                    }
                    else if (osInfo.Version.Minor == 2)
                    { 
                        WindowsVersion = WINDOWS_VERSION.W8_0_OR_SERVER_2012;
                    }
                    else if (osInfo.Version.Minor >= 3)
                    {
                        WindowsVersion = WINDOWS_VERSION.W8_1_OR_SERVER_2012_R2;
                    }
                }
                else
                {
                    WindowsVersion = WINDOWS_VERSION.UNKNOWN;
                }
            }

            return WindowsVersion;

        }       // end DetermineWindowsVersion

        private static bool IsWinXPOrHigher()
        {
            OperatingSystem osInfo = System.Environment.OSVersion;

            // XP is 5.1, so Windows 2000 (5.0) counts as earlier than XP. A platform that isn't
            // Win32NT always gives false here, and DetermineWindowsVersion then reports PRE_XP
            // rather than UNKNOWN.
            return (osInfo.Platform == PlatformID.Win32NT) && ((osInfo.Version.Major > 5) || ((osInfo.Version.Major == 5) && (osInfo.Version.Minor >= 1)));
        }       // end IsWinXPOrHigher

        private static bool IsWinVistaOrHigher()
        {
            OperatingSystem osInfo = System.Environment.OSVersion;

            return (osInfo.Platform == PlatformID.Win32NT) && (osInfo.Version.Major >= 6);
        }       // end IsWinVistaOrHigher

        private static bool IsWin10OrHigher()
        {
            OperatingSystem osInfo = System.Environment.OSVersion;

            return (osInfo.Platform == PlatformID.Win32NT) && (osInfo.Version.Major >= 10);
        }       // end IsWin10OrHigher

        /// <summary>
        /// Uses the stored value, so this shows "could not be identified" until
        /// DetermineWindowsVersion has run. The raw OS version string is always added after it.
        /// </summary>
        public void ShowWindowsVersion()
        {

            string windowsVer = "";

            if (WindowsVersion == WINDOWS_VERSION.PRE_XP)
            {
                windowsVer = "Windows version earlier than XP...\r\n";
            }
            else if (WindowsVersion == WINDOWS_VERSION.XP)
            {
                windowsVer = "Windows XP\r\n";
            }
            else if (WindowsVersion == WINDOWS_VERSION.VISTA_OR_SERVER_2008)
            {
                windowsVer = "Windows Vista or Server 2008 \r\n";
            }
            else if (WindowsVersion == WINDOWS_VERSION.W7_OR_SERVER_2008_R2)
            {
                windowsVer = "Windows 7 or Server 2008 R2\r\n";
            }
            else if (WindowsVersion == WINDOWS_VERSION.W8_0_OR_SERVER_2012)
            {
                windowsVer = "Windows 8.0 or Server 2012 \r\n";
            }
            else if (WindowsVersion == WINDOWS_VERSION.W8_1_OR_SERVER_2012_R2)
            {
                windowsVer = "Windows 8.1 or Server 2012 R2 \r\n";
            }
            else if (WindowsVersion == WINDOWS_VERSION.W10)
            {
                windowsVer = "Windows 10 or greater\r\n";
            }
            else
            {
                windowsVer = "Windows version could not be identified...\r\n";
            }

            windowsVer += System.Environment.OSVersion.ToString();
            MessageBox.Show(windowsVer, "Windows Version", MessageBoxButton.OK, MessageBoxImage.Information);
        }       // end ShowWindowsVersion

        // allows program through windows firewall
        public void AddFirewallExceptionForThisApplication()
        {
            string title = "";

            try
            {
                string path = Assembly.GetExecutingAssembly().Location;
                Console.WriteLine("Oblalin SCU path = '" + path + "'\r\n");

                // Only the stored value is read here, so DetermineWindowsVersion must run first.
                // Before that the value is UNKNOWN and nothing gets changed.
                if (GetWindowsVersion() == WINDOWS_VERSION.UNKNOWN)
                {
                    Console.WriteLine("Unknown version of Windows... cannot proceed.");
                }
                else if (GetWindowsVersion() == WINDOWS_VERSION.XP)
                {
                    Console.WriteLine("Windows XP, Add Oblalin SCU Firewall exception:\r\n");

                    // remove existing "ports open" in Firewall
                    title = "Remove old Oblalin SCU Firewall exception";
                    // On XP the old exception is found by program path, so a copy of the tool that
                    // has moved leaves its old exception in place.
                    SendCommand(title, "firewall delete allowedprogram program=\"" + path + "\"  profile=all ");

                    Console.WriteLine("\r\n");
                    Console.WriteLine("\r\n");

                    title = "Add Oblalin SCU Firewall exception";
                    SendCommand(title, "firewall add allowedprogram program=\"" + path + "\" name=\"Oblalin SCU Application\" mode=enable scope=all profile=all");
                }
                else if (GetWindowsVersion() == WINDOWS_VERSION.VISTA_OR_SERVER_2008 || GetWindowsVersion() == WINDOWS_VERSION.W10 ||
                    GetWindowsVersion() == WINDOWS_VERSION.W7_OR_SERVER_2008_R2 || GetWindowsVersion() == WINDOWS_VERSION.W8_0_OR_SERVER_2012
                    || GetWindowsVersion() == WINDOWS_VERSION.W8_1_OR_SERVER_2012_R2)
                {
                    Console.WriteLine("Windows Vista, 7, 8, 10 or Server, Add Oblalin SCU Firewall exceptions:\r\n\r\n");

                    // remove existing "ports open" in Firewall
                    title = "Remove old Oblalin SCU Firewall exception";
                    // The delete goes by rule name alone, so it removes every rule with this name,
                    // whatever program path or protocol it was added for.
                    SendCommand(title, "advfirewall firewall delete rule name=\"Oblalin SCU Application\"");

                    Console.WriteLine("\r\n");
                    Console.WriteLine("\r\n");

                    title = "Add Oblalin SCU Firewall exceptions";
                    // Adds two inbound allow rules with the same name, one for UDP and one for
                    // TCP. Sharing the name lets the single delete above remove all of them, so
                    // that delete has to run first or each call adds duplicates.
                    SendCommand(title, "advfirewall firewall add rule name=\"Oblalin SCU Application\" dir=in  action=allow program=\""
                        + path + "\" enable=yes profile=any protocol=udp interfacetype=any edge=deferuser ");
                    Console.WriteLine("\r\n");
                    SendCommand(title, "advfirewall firewall add rule name=\"Oblalin SCU Application\" dir=in  action=allow program=\""
                        + path + "\" enable=yes profile=any protocol=tcp interfacetype=any edge=deferuser ");

                    // Repeats both rules for the same path with ".exe" swapped for ".vshost.exe",
                    // so the host process that Visual Studio uses when debugging also gets
                    // through. Replace changes every ".exe" in the path, not only the last one.
                    path = path.Replace(".exe", ".vshost.exe");

                    title = "Add Oblalin SCU Firewall exceptions";
                    SendCommand(title, "advfirewall firewall add rule name=\"Oblalin SCU Application\" dir=in  action=allow program=\""
                        + path + "\" enable=yes profile=any protocol=udp interfacetype=any edge=deferuser ");
                    Console.WriteLine("\r\n");
                    SendCommand(title, "advfirewall firewall add rule name=\"Oblalin SCU Application\" dir=in  action=allow program=\""
                        + path + "\" enable=yes profile=any protocol=tcp interfacetype=any edge=deferuser ");
                }
            }       // end try
            catch
            {
            }
        }       // end AddFirewallExceptionForThisApplication

        // removes allows program through windows firewall
        public void RemoveFirewallExceptionForThisApplication()
        {
            string title = "";

            try
            {
                string path = Assembly.GetExecutingAssembly().Location;
                Console.WriteLine("Oblalin SCU path = '" + path + "'\r\n");

                if (GetWindowsVersion() == WINDOWS_VERSION.UNKNOWN)
                {
                    Console.WriteLine("Unknown version of Windows... cannot proceed.");
                }
                else if (GetWindowsVersion() == WINDOWS_VERSION.XP)
                {
                    Console.WriteLine("Windows XP, Remove Oblalin SCU Firewall exception:\r\n");

                    // remove existing "ports open" in Firewall
                    title = "Remove old Oblalin SCU Firewall exception";
                    SendCommand(title, "firewall delete allowedprogram program=\"" + path + "\"  profile=all ");
                }
                else if (GetWindowsVersion() == WINDOWS_VERSION.VISTA_OR_SERVER_2008 || GetWindowsVersion() == WINDOWS_VERSION.W10 ||
                    GetWindowsVersion() == WINDOWS_VERSION.W7_OR_SERVER_2008_R2 || GetWindowsVersion() == WINDOWS_VERSION.W8_0_OR_SERVER_2012
                    || GetWindowsVersion() == WINDOWS_VERSION.W8_1_OR_SERVER_2012_R2)
                {
                    Console.WriteLine("Windows Vista, 7, 8, 10 or Server, Remove Oblalin SCU Firewall exceptions:\r\n\r\n");

                    // remove existing "ports open" in Firewall
                    title = "Remove old Oblalin SCU Firewall exception";
                    SendCommand(title, "advfirewall firewall delete rule name=\"Oblalin SCU Application\"");
                }
            }       // end try
            catch
            {
            }
        }       //end RemoveFirewallExceptionForThisApplication

        /// <summary>
        /// Runs netsh with the given arguments and echoes the command and its output to the
        /// console. The title is never used.
        /// </summary>
        void SendCommand(string title, string command)
        {
            try
            {
                Process proc = new Process();
                ProcessStartInfo procStartInfo = new ProcessStartInfo("netsh", "");
                // Output is redirected so ReadToEnd blocks until netsh closes its standard output,
                // which is normally when it exits. This keeps the delete and add calls in order.
                procStartInfo.Arguments = command + " ";
                // Redirecting output needs UseShellExecute off. That also means no elevation
                // prompt appears, so netsh changes the firewall only when the tool already runs
                // elevated.
                procStartInfo.UseShellExecute = false;
                proc.StartInfo = procStartInfo;
                proc.StartInfo.RedirectStandardOutput = true;
                proc.Start();

                Console.WriteLine("netsh " + command + "\r\n");
                Console.WriteLine(proc.StandardOutput.ReadToEnd());
                proc.Dispose();
            }       // end try
            catch
            {
            }
        }
    }       // end class CommonFunctions 



    /// <summary>
    /// Represents an instance of a network adapter of a computer
    /// </summary>
    class NetworkAdapterData
    {
        public int ID { get; set; }

        /// <summary>
        /// Name associated with the network adapter
        /// </summary>
        public string AdapterName { get; set; }

        /// <summary>
        /// Type associated with the network adapter
        /// </summary>
        public string Type { get; set; }

        /// <summary>
        /// Current Status associated with the network adapter
        /// </summary>
        public string Status { get; set; }

        /// <summary>
        /// Number of bytes received using this network adapter
        /// </summary>
        public string BytesRX { get; set; }

        /// <summary>
        /// Dynamic or Static assignment of the adapter's IPv4 address
        /// </summary>
        public string Mode { get; set; }

        /// <summary>
        /// The IPv4 address of the network adpater
        /// </summary>
        public string AdapterIP { get; set; }

        /// <summary>
        /// Extra IPv4 information of the network adapter
        /// </summary>
        public string AdapterInfo { get; set; }

        /// <summary>
        /// NetworkAdapterData class constructor.
        /// </summary>
        /// <remarks>
        /// Sets the different components that represents an instance of a network adapter
        /// </remarks>
        /// <param name="adapterType">Type of network adapter</param>
        /// <param name="adapterStatus">Current status of the network adapter</param>
        /// <param name="bytesRx">Number of bytesReceived using this network adapter</param>
        /// <param name="adapterMode">IP assignment mode of the network adapter: 'True=DHCP' 'False=Static'</param>
        /// <param name="adapterName">Name associated with this network adpater.</param>
        /// <param name="ipv4">IPv4 address assigned to the adapter</param>
        /// <param name="adapterInfo">Extra information about the network adapter</param>
        public NetworkAdapterData(int adapterID, string adapterType, string adapterStatus, string bytesRx, bool adapterMode, string adapterName, string ipv4, string adapterInfo)
        {
            this.ID = adapterID;

            AdapterName = adapterName;
            Type = adapterType;
            Status = adapterStatus;
            // True gives "DHCP" and false gives "Static". The display text is stored rather than
            // the flag.
            if (adapterMode)
            {
                Mode = "DHCP";
            }
            else
            {
                Mode = "Static";
            }
            BytesRX = bytesRx;
            AdapterInfo = adapterInfo;
            AdapterIP = ipv4;
        }       // end NetworkAdpaterData
    }



    /// <summary>
    /// Holds one controller that was found, together with the adapter it was seen on. The counts
    /// are kept as the caller's strings, with no parsing.
    /// </summary>
    class SmoothStepperData
    {
        /// <summary>
        /// Dummy ID attached to this Smooth Stepper instance
        /// </summary>
        public int ID { get; set; }


        /// <summary>
        /// MAC address of the Smooth Stepper
        /// </summary>
        public string SmoothStepperMAC { get; set; }

        /// <summary>
        /// IPv4 address of the Smooth Stepper
        /// </summary>
        public string SmoothStepperIP { get; set; }

        /// <summary>
        /// Extra information of the Smooth Stepper
        /// </summary>
        public string SmoothStepperInfo { get; set; }

        /// <summary>
        /// Physical type of the network adapter
        /// </summary>
        public string AdapterType { get; set; }

        /// <summary>
        /// Current IPv4 address of the network adapter
        /// </summary>
        public string AdapterIP { get; set; }

        public string SuccessfulPings { get; set; }

        public string BootP_Rxd { get; set; }


        /// <summary>
        /// SmoothStepperData Class Constructor
        /// </summary>
        /// <remarks>
        /// Sets the attributes of a Smooth Stepper instance
        /// </remarks>
        /// <param name="mac">MAC address of the Smooth Stepper</param>
        /// <param name="IP">IPv4 address of the Smooth Stepper</param>
        public SmoothStepperData(int smoothStepperID, string mac, string IP, string smoothStepperInfo, string adapterType, string adapterIP, string numberOfPingsReturned, string numberOfBootpPackets)
        {
            this.ID = smoothStepperID;
            SmoothStepperMAC = mac;
            SmoothStepperIP = IP;
            SmoothStepperInfo = smoothStepperInfo;
            AdapterIP = adapterIP;
            AdapterType = adapterType;

            SuccessfulPings = numberOfPingsReturned;
            BootP_Rxd = numberOfBootpPackets;
        }       //end SmoothStepperData
    }

}       // end namespace Smooth_Stepper_Config_App
