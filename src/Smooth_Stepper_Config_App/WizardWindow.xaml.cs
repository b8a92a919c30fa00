using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Windows;

namespace Smooth_Stepper_Config_App
{
    /// <summary>
    /// Interaction logic for WizardWindow.xaml: lists the PC's network adapters and the controllers
    /// whose BOOTP requests reach it, and opens every other window.
    /// </summary>
    public partial class WizardWindow : Window
    {
        /// <summary>
        /// A controller asks for its address with BOOTP requests to the server port. A request is
        /// at least 236 bytes long, starts with op 1, and holds the sender's MAC in chaddr.
        /// </summary>
        private const int BOOTP_SERVER_PORT = 67;
        private const int BOOTP_MIN_LENGTH = 236;
        private const byte BOOTREQUEST = 1;
        private const int BOOTP_CHADDR = 28;

        private CommonFunctions Functions = new CommonFunctions();

        /// <summary>
        /// An adapter's ID is its position in Adapters, which LoadAdapters fills again each time.
        /// </summary>
        private NetworkInterface[] Adapters;
        private List<NetworkAdapterData> AdapterList;

        /// <summary>
        /// Changed only on the UI thread. The counts and the last packet are kept per MAC.
        /// </summary>
        private ObservableCollection<SmoothStepperData> SmoothSteppers = new ObservableCollection<SmoothStepperData>();
        private Dictionary<string, int> BootpPacketsReceived = new Dictionary<string, int>();
        private Dictionary<string, int> SuccessfulPings = new Dictionary<string, int>();
        private Dictionary<string, byte[]> LastPackets = new Dictionary<string, byte[]>();

        private UdpClient BootpListener;

        public WizardWindow()
        {
            InitializeComponent();

            // The firewall code reads only the stored version, so it is found once here.
            Functions.DetermineWindowsVersion();

            LoadAdapters();
            this.dgSmoothSteppers.ItemsSource = SmoothSteppers;

            try
            {
                BootpListener = new UdpClient(BOOTP_SERVER_PORT);
                BootpListener.BeginReceive(BootpReceived, null);
            }
            catch (SocketException ex)
            {
                this.txtStatus.Text = "UDP port " + BOOTP_SERVER_PORT + " could not be opened, so no controller will be found: " + ex.Message;
            }
        }

        private void Window_Closed(object sender, EventArgs e)
        {
            if (BootpListener != null)
            {
                BootpListener.Close();
            }
        }

        /// <summary>
        /// Lists one NetworkAdapterData per network interface of the PC.
        /// </summary>
        private void LoadAdapters()
        {
            Adapters = NetworkInterface.GetAllNetworkInterfaces();
            AdapterList = new List<NetworkAdapterData>();

            for (int position = 0; position < Adapters.Length; position++)
            {
                NetworkInterface adapter = Adapters[position];
                bool hasIPv4 = adapter.Supports(NetworkInterfaceComponent.IPv4);
                IPAddress address, mask, gateway;
                GetIPv4Settings(adapter, out address, out mask, out gateway);

                AdapterList.Add(new NetworkAdapterData(position,
                    adapter.NetworkInterfaceType.ToString(),
                    adapter.OperationalStatus.ToString(),
                    hasIPv4 ? adapter.GetIPv4Statistics().BytesReceived.ToString() : "",
                    hasIPv4 && adapter.GetIPProperties().GetIPv4Properties().IsDhcpEnabled,
                    adapter.Name,
                    address.ToString(),
                    adapter.Description + "   IP = " + address + "   Mask = " + mask + "   Gateway = " + gateway));
            }

            this.dgAdapters.ItemsSource = AdapterList;
        }       // end LoadAdapters

        /// <summary>
        /// The adapter's first IPv4 address with its mask, and its first IPv4 gateway. Each one the
        /// adapter lacks is IPAddress.Any.
        /// </summary>
        private static void GetIPv4Settings(NetworkInterface adapter, out IPAddress address, out IPAddress mask, out IPAddress gateway)
        {
            IPInterfaceProperties properties = adapter.GetIPProperties();
            UnicastIPAddressInformation unicast = properties.UnicastAddresses.FirstOrDefault(a => a.Address.AddressFamily == AddressFamily.InterNetwork);
            GatewayIPAddressInformation gatewayInfo = properties.GatewayAddresses.FirstOrDefault(g => g.Address.AddressFamily == AddressFamily.InterNetwork);

            address = unicast == null ? IPAddress.Any : unicast.Address;
            mask = unicast == null ? IPAddress.Any : unicast.IPv4Mask;
            gateway = gatewayInfo == null ? IPAddress.Any : gatewayInfo.Address;
        }

        /// <summary>
        /// The listed adapter whose IPv4 address and mask hold the given address, or null.
        /// </summary>
        private NetworkAdapterData FindAdapter(IPAddress ip)
        {
            byte[] ipBytes = ip.GetAddressBytes();

            foreach (NetworkAdapterData adapterData in AdapterList)
            {
                IPAddress address, mask, gateway;
                GetIPv4Settings(Adapters[adapterData.ID], out address, out mask, out gateway);
                byte[] addressBytes = address.GetAddressBytes();
                byte[] maskBytes = mask.GetAddressBytes();

                if (!address.Equals(IPAddress.Any) && Enumerable.Range(0, 4).All(i => (ipBytes[i] & maskBytes[i]) == (addressBytes[i] & maskBytes[i])))
                {
                    return adapterData;
                }
            }
            return null;
        }

        /// <summary>
        /// Runs on a pool thread for each datagram, then waits for the next one. Closing the window
        /// closes the listener, which ends the loop.
        /// </summary>
        private void BootpReceived(IAsyncResult result)
        {
            try
            {
                IPEndPoint sender = null;
                byte[] packet = BootpListener.EndReceive(result, ref sender);

                if (packet.Length >= BOOTP_MIN_LENGTH && packet[0] == BOOTREQUEST)
                {
                    // One ping to the sender for each request, sent from this thread so the
                    // window does not wait for it.
                    bool pingReplied = false;
                    try
                    {
                        pingReplied = new Ping().Send(sender.Address).Status == IPStatus.Success;
                    }
                    catch (PingException)
                    {
                    }

                    string mac = BitConverter.ToString(packet, BOOTP_CHADDR, 6);
                    Dispatcher.Invoke(() => AddBootpPacket(mac, sender.Address, packet, pingReplied));
                }

                BootpListener.BeginReceive(BootpReceived, null);
            }
            catch (ObjectDisposedException)
            {
            }
        }

        /// <summary>
        /// Counts one request of a controller and shows that controller again with its new counts,
        /// under the ID it was given when it was first found.
        /// </summary>
        private void AddBootpPacket(string mac, IPAddress ip, byte[] packet, bool pingReplied)
        {
            int packets, pings;
            BootpPacketsReceived.TryGetValue(mac, out packets);
            SuccessfulPings.TryGetValue(mac, out pings);
            BootpPacketsReceived[mac] = packets + 1;
            SuccessfulPings[mac] = pingReplied ? pings + 1 : pings;
            LastPackets[mac] = packet;

            NetworkAdapterData adapter = FindAdapter(ip);
            SmoothStepperData found = SmoothSteppers.FirstOrDefault(s => s.SmoothStepperMAC == mac);
            SmoothStepperData smoothStepper = new SmoothStepperData(found == null ? SmoothSteppers.Count + 1 : found.ID,
                mac,
                ip.ToString(),
                adapter == null ? "" : adapter.AdapterName,
                adapter == null ? "" : adapter.Type,
                adapter == null ? "" : adapter.AdapterIP,
                SuccessfulPings[mac].ToString(),
                BootpPacketsReceived[mac].ToString());

            if (found == null)
            {
                SmoothSteppers.Add(smoothStepper);
            }
            else
            {
                SmoothSteppers[SmoothSteppers.IndexOf(found)] = smoothStepper;
            }
        }       // end AddBootpPacket

        /// <summary>
        /// The wizard for the selected adapter, or null when no adapter is selected.
        /// </summary>
        private ConfigureAdapterWizaard CreateWizard()
        {
            NetworkAdapterData adapterData = this.dgAdapters.SelectedItem as NetworkAdapterData;
            if (adapterData == null)
            {
                return null;
            }

            IPAddress address, mask, gateway;
            GetIPv4Settings(Adapters[adapterData.ID], out address, out mask, out gateway);
            ConfigureAdapterWizaard wizard = new ConfigureAdapterWizaard(adapterData.ID, adapterData.AdapterName, adapterData.AdapterInfo, address, mask, gateway, adapterData.Mode == "DHCP");
            wizard.Owner = this;
            return wizard;
        }

        private void btnConfigureAdapter_Click(object sender, RoutedEventArgs e)
        {
            ConfigureAdapterWizaard wizard = CreateWizard();
            if (wizard != null)
            {
                wizard.ShowDialog();
                LoadAdapters();
            }
        }

        /// <summary>
        /// Applies the recommended settings at once; the wizard then shows what netsh said.
        /// </summary>
        private void btnRecommendedSetup_Click(object sender, RoutedEventArgs e)
        {
            ConfigureAdapterWizaard wizard = CreateWizard();
            if (wizard != null)
            {
                wizard.SetToSmoothStepperStandard();
                wizard.ShowDialog();
                LoadAdapters();
            }
        }

        private void btnAdapterDetails_Click(object sender, RoutedEventArgs e)
        {
            NetworkAdapterData adapterData = this.dgAdapters.SelectedItem as NetworkAdapterData;
            if (adapterData != null)
            {
                new DetailsWindow(adapterData.AdapterName, adapterData.AdapterInfo).Show();
            }
        }

        private void btnControllerDetails_Click(object sender, RoutedEventArgs e)
        {
            SmoothStepperData smoothStepper = this.dgSmoothSteppers.SelectedItem as SmoothStepperData;
            if (smoothStepper != null)
            {
                new DetailsWindowSmoothStepper(smoothStepper.ID,
                    smoothStepper.SmoothStepperMAC,
                    smoothStepper.SmoothStepperIP,
                    smoothStepper.SmoothStepperInfo,
                    smoothStepper.AdapterType,
                    smoothStepper.AdapterIP,
                    smoothStepper.BootP_Rxd,
                    LastPackets[smoothStepper.SmoothStepperMAC]).Show();
            }
        }

        private void btnFirewall_Click(object sender, RoutedEventArgs e)
        {
            FirewallWindow firewallWindow = new FirewallWindow();
            firewallWindow.SetWindowsVersion(Functions.GetWindowsVersion());
            firewallWindow.Show();
        }

        private void btnWindowsVersion_Click(object sender, RoutedEventArgs e)
        {
            Functions.ShowWindowsVersion();
        }

        private void btnAddFirewallException_Click(object sender, RoutedEventArgs e)
        {
            Functions.AddFirewallExceptionForThisApplication();
        }

        private void btnRemoveFirewallException_Click(object sender, RoutedEventArgs e)
        {
            Functions.RemoveFirewallExceptionForThisApplication();
        }

        private void btnPortIO_Click(object sender, RoutedEventArgs e)
        {
            new ESS_IO().Show();
        }
    }
}
