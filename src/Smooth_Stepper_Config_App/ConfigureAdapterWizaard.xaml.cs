/*
 * A WPF window walks the user through a staged wizard for one network adapter and then applies the
 * chosen settings by running netsh. The constructor copies the adapter data it is given into
 * fields and text boxes, and it starts at the intro stage. The button handlers change
 * AdapterWizardStage and then call UpdateWizardViaStage, which redraws controls, captions and log
 * text for the new stage. Apply stages call ApplySettings and move on to their applied stage only
 * when it returns true. SetToSmoothStepperStandard applies fixed addresses and a numbered adapter
 * name without going through the stages.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Diagnostics;
using System.Timers;
using System.Management;
using System.Net;

namespace Smooth_Stepper_Config_App
{
    /// <summary>
    /// Interaction logic for ConfigureAdapterWizard.xaml
    /// </summary>
    public partial class ConfigureAdapterWizaard : Window
    {
        /// <summary>
        /// Stages of the wizard. btnA and btnB move forward along three paths: INTRO to
        /// RECCOMENDED_ESS to RECCOMENDED_ESS_APPLIED; INTRO to MANUAL to DHCP to DHCP_APPLIED; and
        /// MANUAL to STATIC to STATIC_APPLIED. btnGoBack_Click moves back one step.
        /// </summary>
        private enum ADAPTER_WIZARD_STAGE
        {
            INTRO,
            RECCOMENDED_ESS,
            RECCOMENDED_ESS_APPLIED,
            MANUAL,
            DHCP,
            DHCP_APPLIED,
            STATIC,
            STATIC_APPLIED,
            TODO
        };

        /// <summary>
        /// These fields are copied from the constructor arguments. AdapterName goes into the name=
        /// argument of every netsh command. It is never updated after a rename, which is why the
        /// window tells the user to close and reopen after changing the name.
        /// </summary>
        private int AdapterPosition = -1;
        private string AdapterName = "";
        private string AdapterInfo = "";
        /// <summary>
        /// Shared state that all the click handlers branch on. Each time it changes,
        /// UpdateWizardViaStage must be called so the controls match the new stage.
        /// </summary>
        private ADAPTER_WIZARD_STAGE AdapterWizardStage;
        /// <summary>
        /// These starting values fill the text boxes at construction and again every time the
        /// STATIC stage is drawn, so edits made there are replaced when the user leaves that stage
        /// and comes back.
        /// </summary>
        private System.Net.IPAddress AdapterIpAddress;
        private System.Net.IPAddress AdapterSubnetAddress;
        private System.Net.IPAddress AdapterGatewayAddress;
        private bool AdapterUsingDHCP;

        /// <summary>
        /// The three addresses must not be null, because each is turned into text with ToString
        /// here. The DNS box is filled with the gateway address as its starting value.
        /// </summary>
        public ConfigureAdapterWizaard(int position, string name, string info, System.Net.IPAddress useAdapterIpAddress, System.Net.IPAddress useAdapterSubnetAddress, System.Net.IPAddress useAdapterGatewayAddress, bool useAdapterUsingDHCP)
        {
            // InitializeComponent must run before any named control is touched, because the
            // controls are created by this call.
            InitializeComponent();

            this.AdapterPosition = position;
            this.AdapterName = name;
            this.AdapterInfo = info;
            this.AdapterIpAddress = useAdapterIpAddress;
            this.AdapterSubnetAddress = useAdapterSubnetAddress;
            this.AdapterGatewayAddress = useAdapterGatewayAddress;
            this.AdapterUsingDHCP = useAdapterUsingDHCP;

            this.txtIP.Text = this.AdapterIpAddress.ToString();
            this.txtSubnet.Text = this.AdapterSubnetAddress.ToString();
            this.txtGateway.Text = this.AdapterGatewayAddress.ToString();
            this.txtDNS.Text = this.AdapterGatewayAddress.ToString();
            this.txtName.Text = this.AdapterName;

            // Drawing the intro stage here sets the first visibility of every control.
            AdapterWizardStage = ADAPTER_WIZARD_STAGE.INTRO;
            UpdateWizardViaStage();
        }

        void Menu_Exit_Click(object sender, System.ComponentModel.CancelEventArgs e)
        {
            
        }

        /// <summary>
        /// Each branch sets the visibility, captions and log text for one stage. The applied
        /// branches do not set btnGoBack or txtLog. The log written by ApplySettings therefore
        /// stays on screen, and the back button keeps whatever state it had before, which includes
        /// being hidden after a rename.
        /// </summary>
        void UpdateWizardViaStage()
        {
            // Intro stage: every field and label is hidden, btnA leads to the recommended path and
            // btnB leads to manual setup. The back button is hidden because there is no earlier
            // stage.
            if (AdapterWizardStage == ADAPTER_WIZARD_STAGE.INTRO)
            {
                this.btnGoBack.Visibility = System.Windows.Visibility.Hidden;

                this.txtIP.Visibility = System.Windows.Visibility.Hidden;
                this.txtSubnet.Visibility = System.Windows.Visibility.Hidden;
                this.txtGateway.Visibility = System.Windows.Visibility.Hidden;
                this.txtDNS.Visibility = System.Windows.Visibility.Hidden;
                this.txtName.Visibility = System.Windows.Visibility.Hidden;

                this.lblIP.Visibility = System.Windows.Visibility.Hidden;
                this.lblSubnet.Visibility = System.Windows.Visibility.Hidden;
                this.lblGateway.Visibility = System.Windows.Visibility.Hidden;
                this.cbDNS.Visibility = System.Windows.Visibility.Hidden;
                this.lblName.Visibility = System.Windows.Visibility.Hidden;

                this.btnA.Visibility = System.Windows.Visibility.Visible;
                this.btnA.Content = "Recommended ESS Configuration";
                this.btnA.ToolTip = "This will set your network adapter to the recommended settings to communicate with the ESS.";
                this.btnA.FontWeight = System.Windows.FontWeights.Bold;

                this.btnB.Visibility = System.Windows.Visibility.Visible;
                this.btnB.Content = "Set Configuration Manually";
                this.btnB.ToolTip = "This will let you configure your network adapter manually.";

                // The adapter name and info are each placed on their own line, indented with a
                // tab. Lines are separated with "\r\n" throughout.
                this.txtLog.Text = "This will allow you to configure this network adapter:\r\n";
                this.txtLog.Text += "\t" + this.AdapterName + "\r\n";
                this.txtLog.Text += "\t" + this.AdapterInfo + "\r\n";

                this.txtLog.Text += "\r\n";
                this.txtLog.Text += "We strongly advise that you use the 'Recommended ESS Configuration'.  These settings will automatically work with the default factory address of the SmoothStepper.\r\n";
                this.txtLog.Text += "\r\n";
                this.txtLog.Text += "'Set Configuration Manually'  should only be used by experienced users, or to set your adapter to custom settings. ";
            }

            else if (AdapterWizardStage == ADAPTER_WIZARD_STAGE.RECCOMENDED_ESS)
            {
                // Recommended stage: the address, mask, gateway and name boxes are shown, and btnA
                // becomes the apply button. The DNS checkbox stays hidden, and ApplySettings sends
                // DNS only in the STATIC stage.
                this.btnGoBack.Visibility = System.Windows.Visibility.Visible;

                this.txtIP.Visibility = System.Windows.Visibility.Visible;
                this.txtSubnet.Visibility = System.Windows.Visibility.Visible;
                this.txtGateway.Visibility = System.Windows.Visibility.Visible;
                this.txtDNS.Visibility = System.Windows.Visibility.Hidden;
                this.txtName.Visibility = System.Windows.Visibility.Visible;
                this.lblName.Visibility = System.Windows.Visibility.Visible;

                this.lblIP.Visibility = System.Windows.Visibility.Visible;
                this.lblSubnet.Visibility = System.Windows.Visibility.Visible;
                this.lblGateway.Visibility = System.Windows.Visibility.Visible;
                this.cbDNS.Visibility = System.Windows.Visibility.Hidden;

                // The boxes are overwritten with fixed values each time this stage is drawn.
                // ApplySettings reads the boxes, not the fields, so whatever they hold when Apply
                // is pressed is what netsh receives.
                this.txtIP.Text = "10.9.9.2";
                this.txtSubnet.Text = "255.255.255.0";
                this.txtGateway.Text = "10.9.9.9";

                this.btnA.Visibility = System.Windows.Visibility.Visible;
                this.btnA.Content = "Apply Settings Now";
                this.btnA.ToolTip = "This will apply these settings to the network adapter.";
                this.btnA.FontWeight = System.Windows.FontWeights.Bold;

                this.btnB.Visibility = System.Windows.Visibility.Hidden;
                // The close button is normal weight here and becomes bold once the settings have
                // been applied.
                this.btnReturnToWizardWindow.FontWeight = System.Windows.FontWeights.Normal;

                this.txtLog.Text = "By pressing 'Apply Settings Now' these settings will be applied to your network adapter, which should then be able to communicate with your Ethernet SmoothStepper.\r\n";
                this.txtLog.Text += "\r\n";
                this.txtLog.Text += "Note:  Your Ethernet SmoothStepper is set to an IP address of 10.9.9.9  You DO NOT want to have the Network Adapter's IP address set to that value.  However we are setting the Gateway to 10.9.9.9, which will let the network interface show if it is connected to the Ethernet SmoothStepper.";
            }
            else if (AdapterWizardStage == ADAPTER_WIZARD_STAGE.RECCOMENDED_ESS_APPLIED)
            {
                // Applied recommended stage: the same boxes stay visible so the values that were
                // sent can still be seen.
                this.txtIP.Visibility = System.Windows.Visibility.Visible;
                this.txtSubnet.Visibility = System.Windows.Visibility.Visible;
                this.txtGateway.Visibility = System.Windows.Visibility.Visible;
                this.txtDNS.Visibility = System.Windows.Visibility.Hidden;
                this.txtName.Visibility = System.Windows.Visibility.Visible;
                this.lblName.Visibility = System.Windows.Visibility.Visible;

                this.lblIP.Visibility = System.Windows.Visibility.Visible;
                this.lblSubnet.Visibility = System.Windows.Visibility.Visible;
                this.lblGateway.Visibility = System.Windows.Visibility.Visible;
                this.cbDNS.Visibility = System.Windows.Visibility.Hidden;

                // Both action buttons are hidden, so from here the only ways on are going back to
                // the apply stage or closing the window.
                this.btnA.Visibility = System.Windows.Visibility.Hidden;
                this.btnA.FontWeight = System.Windows.FontWeights.Normal;
                this.btnB.Visibility = System.Windows.Visibility.Hidden;
                this.btnReturnToWizardWindow.FontWeight = System.Windows.FontWeights.Bold;
            }

            else if (AdapterWizardStage == ADAPTER_WIZARD_STAGE.MANUAL)
            {
                // Manual stage: a choice between DHCP (btnA) and static settings (btnB), with
                // every input hidden.
                this.btnGoBack.Visibility = System.Windows.Visibility.Visible;

                this.txtIP.Visibility = System.Windows.Visibility.Hidden;
                this.txtSubnet.Visibility = System.Windows.Visibility.Hidden;
                this.txtGateway.Visibility = System.Windows.Visibility.Hidden;
                this.txtDNS.Visibility = System.Windows.Visibility.Hidden;
                this.txtName.Visibility = System.Windows.Visibility.Hidden;
                this.lblName.Visibility = System.Windows.Visibility.Hidden;

                this.lblIP.Visibility = System.Windows.Visibility.Hidden;
                this.lblSubnet.Visibility = System.Windows.Visibility.Hidden;
                this.lblGateway.Visibility = System.Windows.Visibility.Hidden;
                this.cbDNS.Visibility = System.Windows.Visibility.Hidden;

                this.btnA.Visibility = System.Windows.Visibility.Visible;
                this.btnA.Content = "Use DHCP";
                this.btnA.ToolTip = "This will let your network's router configure the adapter.";
                // btnA is reused as the DHCP choice. btnA_Click maps MANUAL to DHCP, and
                // btnB_Click maps MANUAL to STATIC.
                this.btnA.FontWeight = System.Windows.FontWeights.Normal;

                this.btnB.Visibility = System.Windows.Visibility.Visible;
                this.btnB.Content = "Use Static Address Settings";
                this.btnB.ToolTip = "You will need to set your network's configuration yourself.";

                this.txtLog.Text = "If you need to reset your adapter to get its configuration from your router or network, use DHCP by clicking on 'Use DHCP'.  If you are confused, this is the option you want to use.\r\n";
                this.txtLog.Text += "\r\n";
                this.txtLog.Text += "If you are an experienced user, you may statically assign the adapter's configuration by clicking on 'Use Static Address Settings'.";
            }

            else if (AdapterWizardStage == ADAPTER_WIZARD_STAGE.STATIC)
            {
                this.btnGoBack.Visibility = System.Windows.Visibility.Visible;

                this.txtIP.Visibility = System.Windows.Visibility.Visible;
                this.txtSubnet.Visibility = System.Windows.Visibility.Visible;
                this.txtGateway.Visibility = System.Windows.Visibility.Visible;
                this.txtDNS.Visibility = System.Windows.Visibility.Hidden;
                this.txtName.Visibility = System.Windows.Visibility.Visible;
                this.lblName.Visibility = System.Windows.Visibility.Visible;
                // The boxes are reloaded from the constructor fields. This also replaces any fixed
                // values written there by the recommended stage if the user visited it first.
                this.txtIP.Text = this.AdapterIpAddress.ToString();
                this.txtSubnet.Text = this.AdapterSubnetAddress.ToString();
                this.txtGateway.Text = this.AdapterGatewayAddress.ToString();
                this.txtDNS.Text = this.AdapterGatewayAddress.ToString();

                this.lblIP.Visibility = System.Windows.Visibility.Visible;
                this.lblSubnet.Visibility = System.Windows.Visibility.Visible;
                this.lblGateway.Visibility = System.Windows.Visibility.Visible;
                // The DNS checkbox is shown here, but txtDNS stays hidden. Only cbDNS_Checked
                // changes its visibility in this stage.
                this.cbDNS.Visibility = System.Windows.Visibility.Visible;

                this.btnA.Visibility = System.Windows.Visibility.Visible;
                this.btnA.Content = "Apply Settings Now";
                this.btnA.ToolTip = "This will apply these settings to the network adapter.";
                this.btnA.FontWeight = System.Windows.FontWeights.Normal;

                this.btnB.Visibility = System.Windows.Visibility.Hidden;

                this.txtLog.Text = "You should only be here if you are an experienced user, or you are being instructed to go here.\r\n";
                this.txtLog.Text += "\r\n";
                this.txtLog.Text += "Statically assign the adapter's configuration now.";
            }

            else if (AdapterWizardStage == ADAPTER_WIZARD_STAGE.STATIC_APPLIED)
            {
                // Applied static stage: every box is shown, including txtDNS whatever the checkbox
                // state is.
                this.txtIP.Visibility = System.Windows.Visibility.Visible;
                this.txtSubnet.Visibility = System.Windows.Visibility.Visible;
                this.txtGateway.Visibility = System.Windows.Visibility.Visible;
                this.txtDNS.Visibility = System.Windows.Visibility.Visible;
                this.txtName.Visibility = System.Windows.Visibility.Visible;
                this.lblName.Visibility = System.Windows.Visibility.Visible;

                this.lblIP.Visibility = System.Windows.Visibility.Visible;
                this.lblSubnet.Visibility = System.Windows.Visibility.Visible;
                this.lblGateway.Visibility = System.Windows.Visibility.Visible;
                this.cbDNS.Visibility = System.Windows.Visibility.Visible;

                // Both action buttons are hidden; only back or close remain.
                this.btnA.Visibility = System.Windows.Visibility.Hidden;
                this.btnA.FontWeight = System.Windows.FontWeights.Normal;
                this.btnB.Visibility = System.Windows.Visibility.Hidden;
            }

            else if (AdapterWizardStage == ADAPTER_WIZARD_STAGE.DHCP)
            {
                // DHCP stage: only the name box is shown. ApplySettings skips the address checks
                // in this stage, but a changed name is still applied.
                this.btnGoBack.Visibility = System.Windows.Visibility.Visible;

                this.txtIP.Visibility = System.Windows.Visibility.Hidden;
                this.txtSubnet.Visibility = System.Windows.Visibility.Hidden;
                this.txtGateway.Visibility = System.Windows.Visibility.Hidden;
                this.txtDNS.Visibility = System.Windows.Visibility.Hidden;
                this.txtName.Visibility = System.Windows.Visibility.Visible;
                this.lblName.Visibility = System.Windows.Visibility.Visible;

                this.lblIP.Visibility = System.Windows.Visibility.Hidden;
                this.lblSubnet.Visibility = System.Windows.Visibility.Hidden;
                this.lblGateway.Visibility = System.Windows.Visibility.Hidden;
                this.cbDNS.Visibility = System.Windows.Visibility.Hidden;

                this.btnA.Visibility = System.Windows.Visibility.Visible;
                this.btnA.Content = "Apply Settings Now";
                this.btnA.ToolTip = "This will apply these settings to the network adapter.";
                this.btnA.FontWeight = System.Windows.FontWeights.Normal;

                this.btnB.Visibility = System.Windows.Visibility.Hidden;

                this.txtLog.Text = "By clicking on 'Apply Settings Now', your Network Adapter will obtain its configuration from the router on the network.";
            }

            else if (AdapterWizardStage == ADAPTER_WIZARD_STAGE.DHCP_APPLIED)
            {
                // Applied DHCP stage: the name box stays visible, the address inputs stay hidden,
                // and both action buttons are hidden.
                this.txtIP.Visibility = System.Windows.Visibility.Hidden;
                this.txtSubnet.Visibility = System.Windows.Visibility.Hidden;
                this.txtGateway.Visibility = System.Windows.Visibility.Hidden;
                this.txtDNS.Visibility = System.Windows.Visibility.Hidden;
                this.txtName.Visibility = System.Windows.Visibility.Visible;
                this.lblName.Visibility = System.Windows.Visibility.Visible;

                this.lblIP.Visibility = System.Windows.Visibility.Hidden;
                this.lblSubnet.Visibility = System.Windows.Visibility.Hidden;
                this.lblGateway.Visibility = System.Windows.Visibility.Hidden;
                this.cbDNS.Visibility = System.Windows.Visibility.Hidden;

                this.btnA.Visibility = System.Windows.Visibility.Hidden;
                this.btnA.FontWeight = System.Windows.FontWeights.Normal;
                this.btnB.Visibility = System.Windows.Visibility.Hidden;
            }
        }

        private void btnA_Click(object sender, RoutedEventArgs e)
        {
            if (AdapterWizardStage == ADAPTER_WIZARD_STAGE.INTRO)
            {
                AdapterWizardStage = ADAPTER_WIZARD_STAGE.RECCOMENDED_ESS;
                UpdateWizardViaStage();
            }

            else if (AdapterWizardStage == ADAPTER_WIZARD_STAGE.MANUAL)
            {
                AdapterWizardStage = ADAPTER_WIZARD_STAGE.DHCP;
                UpdateWizardViaStage();
            }

            else if (AdapterWizardStage == ADAPTER_WIZARD_STAGE.RECCOMENDED_ESS)
            {
                if (ApplySettings())
                {
                    AdapterWizardStage = ADAPTER_WIZARD_STAGE.RECCOMENDED_ESS_APPLIED;
                    UpdateWizardViaStage();
                }
            }

            else if (AdapterWizardStage == ADAPTER_WIZARD_STAGE.RECCOMENDED_ESS_APPLIED)
            {
            }

            else if (AdapterWizardStage == ADAPTER_WIZARD_STAGE.STATIC)
            {
                if (ApplySettings())
                {
                    AdapterWizardStage = ADAPTER_WIZARD_STAGE.STATIC_APPLIED;
                    UpdateWizardViaStage();
                }
            }
            
            else if (AdapterWizardStage == ADAPTER_WIZARD_STAGE.STATIC_APPLIED)
            {
            }
            
            else if (AdapterWizardStage == ADAPTER_WIZARD_STAGE.DHCP)
            {
                if (ApplySettings())
                {
                    AdapterWizardStage = ADAPTER_WIZARD_STAGE.DHCP_APPLIED;
                    UpdateWizardViaStage();
                }
            }
        }

        /// <summary>
        /// btnB moves forward only from INTRO and MANUAL. In every other stage it does nothing, and
        /// those are the stages where it is hidden.
        /// </summary>
        private void btnB_Click(object sender, RoutedEventArgs e)
        {
            if (AdapterWizardStage == ADAPTER_WIZARD_STAGE.INTRO)
            {
                AdapterWizardStage = ADAPTER_WIZARD_STAGE.MANUAL;
                UpdateWizardViaStage();
            }

            else if (AdapterWizardStage == ADAPTER_WIZARD_STAGE.MANUAL)
            {
                AdapterWizardStage = ADAPTER_WIZARD_STAGE.STATIC;
                UpdateWizardViaStage();
            }

            else if (AdapterWizardStage == ADAPTER_WIZARD_STAGE.RECCOMENDED_ESS)
            {
            }

            else if (AdapterWizardStage == ADAPTER_WIZARD_STAGE.RECCOMENDED_ESS_APPLIED)
            {
            }

            else if (AdapterWizardStage == ADAPTER_WIZARD_STAGE.STATIC)
            {
            }
            
            else if (AdapterWizardStage == ADAPTER_WIZARD_STAGE.STATIC_APPLIED)
            {
            }
            
            else if (AdapterWizardStage == ADAPTER_WIZARD_STAGE.DHCP)
            {
            }
       }

        /// <summary>
        /// Closing the window only closes it; anything already applied by netsh stays applied.
        /// </summary>
        private void btnReturnToWizardWindow_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Each stage steps back one place. An applied stage returns to its apply stage, where the
        /// same settings can be sent again. In INTRO the stage does not change and the screen is
        /// only redrawn.
        /// </summary>
        private void btnGoBack_Click(object sender, RoutedEventArgs e)
        {
            if (AdapterWizardStage == ADAPTER_WIZARD_STAGE.INTRO)
            {
                UpdateWizardViaStage();
            }
            else if (AdapterWizardStage == ADAPTER_WIZARD_STAGE.RECCOMENDED_ESS)
            {
                AdapterWizardStage = ADAPTER_WIZARD_STAGE.INTRO;
                UpdateWizardViaStage();
            }
            else if (AdapterWizardStage == ADAPTER_WIZARD_STAGE.RECCOMENDED_ESS_APPLIED)
            {
                // Returning to the recommended stage runs its branch again, which writes the fixed
                // values back into the boxes.
                AdapterWizardStage = ADAPTER_WIZARD_STAGE.RECCOMENDED_ESS;
                UpdateWizardViaStage();
            }
            else if (AdapterWizardStage == ADAPTER_WIZARD_STAGE.MANUAL)
            {
                AdapterWizardStage = ADAPTER_WIZARD_STAGE.INTRO;
                UpdateWizardViaStage();
            }
            else if (AdapterWizardStage == ADAPTER_WIZARD_STAGE.DHCP)
            {
                AdapterWizardStage = ADAPTER_WIZARD_STAGE.MANUAL;
                UpdateWizardViaStage();
            }
            else if (AdapterWizardStage == ADAPTER_WIZARD_STAGE.DHCP_APPLIED)
            {
                AdapterWizardStage = ADAPTER_WIZARD_STAGE.DHCP;
                UpdateWizardViaStage();
            }
            else if (AdapterWizardStage == ADAPTER_WIZARD_STAGE.STATIC)
            {
                AdapterWizardStage = ADAPTER_WIZARD_STAGE.MANUAL;
                UpdateWizardViaStage();
            }
            else if (AdapterWizardStage == ADAPTER_WIZARD_STAGE.STATIC_APPLIED)
            {
                AdapterWizardStage = ADAPTER_WIZARD_STAGE.STATIC;
                UpdateWizardViaStage();
            }
        }

        /// <summary>
        /// Removes every double quote so the text cannot close the quoted newname argument early,
        /// and turns null into an empty string. For example, the input My "Lab" Net becomes My Lab
        /// Net.
        /// </summary>
        private static string StripQuotes(string value)
        {
            return (value ?? "").Replace("\"", "");
        }

        /// <summary>
        /// Checks the address, mask and gateway text outside the DHCP stage, then runs netsh to set
        /// the address, optionally the DNS server and optionally a new adapter name. It returns
        /// false only when a field fails to parse or the user cancels a warning. Once the netsh
        /// commands begin it always returns true, because any exception there is caught and the
        /// method still reaches the closing log lines.
        /// </summary>
        private bool ApplySettings()
        {
            // Used only to test that each box parses. The parsed value is discarded, and the box
            // text itself goes into the netsh arguments.
            IPAddress TestAddress;

            // The DHCP stage hides these boxes and sends none of them, so they are only checked
            // for a static address.
            if (AdapterWizardStage != ADAPTER_WIZARD_STAGE.DHCP)
            {
                try
                {
                    // IPAddress.Parse throws on text it cannot read. The catch turns that into a
                    // log message and a false result, so the stage does not advance.
                    TestAddress = IPAddress.Parse(txtIP.Text);
                }
                catch
                {
                    txtLog.Text = "Invalid IP address, please change it and try again.";
                    return false;
                }

                // The check compares the typed text exactly, so only this exact spelling triggers
                // the prompt.
                if (txtIP.Text == "10.9.9.9")
                {
                    // Any result other than OK, whether Cancel or closing the box, stops the apply
                    // and leaves the stage unchanged.
                    System.Windows.Forms.DialogResult IPresult = System.Windows.Forms.MessageBox.Show("The IP address you are specifying for your network adapter is the same as the default SmoothStepper IP address \"10.9.9.9\"  Are you really sure you want to use that value?", "Potentially conflicting IP:", System.Windows.Forms.MessageBoxButtons.OKCancel, System.Windows.Forms.MessageBoxIcon.Question);
                    if (IPresult != System.Windows.Forms.DialogResult.OK)
                    {
                        txtLog.Text = "Please change the IP address and try again.";
                        return false;
                    }
                }

                try
                {
                    TestAddress = IPAddress.Parse(txtSubnet.Text);
                }
                catch
                {
                    txtLog.Text = "Invalid Subnet mask, please change it and try again.";
                    return false;
                }

                if (txtSubnet.Text != "255.255.255.0")
                {
                    System.Windows.Forms.DialogResult Subnetresult = System.Windows.Forms.MessageBox.Show("The typical Subnet mask is \"255.255.255.0\".  Are you sure you want to use your non-typical value of \"" + txtSubnet.Text + "\"?", "Non-typical Subnet mask:", System.Windows.Forms.MessageBoxButtons.OKCancel, System.Windows.Forms.MessageBoxIcon.Question);
                    if (Subnetresult != System.Windows.Forms.DialogResult.OK)
                    {
                        txtLog.Text = "Please change the IP address and try again.";
                        return false;
                    }
                }

                try
                {
                    // Last check. After it, the netsh commands run with the box texts as typed.
                    TestAddress = IPAddress.Parse(txtGateway.Text);
                }
                catch
                {
                    txtLog.Text = "Invalid Gateway address, please change it and try again.";
                    return false;
                }
            }

            // If an exception is thrown inside this block, the rest of the block is skipped, and
            // whatever was already written to the log stays there.
            try
            {
                string commandTitle = "";
                // One Process and one ProcessStartInfo are reused for up to three netsh runs. Each
                // run is read to the end before the next Start.
                Process netshProcess = new Process();
                ProcessStartInfo netshStartInfo = new ProcessStartInfo("netsh", "");

                if (AdapterWizardStage == ADAPTER_WIZARD_STAGE.DHCP)
                {
                    commandTitle = "Set IP with DHCP";
                    // Only the adapter name is sent, so the address boxes play no part in DHCP
                    // mode.
                    netshStartInfo.Arguments = "interface ip set address name=\"" + AdapterName + "\" source=dhcp ";
                }
                else
                {
                    commandTitle = "Set IP statically";
                    // The name is quoted so names with spaces work. The address, mask and gateway
                    // are inserted as typed, without quotes.
                    netshStartInfo.Arguments = "interface ip set address name=\"" + AdapterName + "\" source=static     addr=" + txtIP.Text + "    mask=" + txtSubnet.Text + "    gateway=" + txtGateway.Text + "   gwmetric=9999 ";
                }
                // Redirecting standard output in .NET requires UseShellExecute to be false;
                // otherwise Start throws.
                netshStartInfo.UseShellExecute = false;
                netshProcess.StartInfo = netshStartInfo;
                netshProcess.StartInfo.RedirectStandardOutput = true;
                netshProcess.Start();
                // ReadToEnd blocks until netsh closes its output, so the window waits for each
                // command. The log shows the title, the exact arguments and netsh's reply.
                txtLog.Text = commandTitle + "\r\n" + netshStartInfo.Arguments + "\r\r\n" + netshProcess.StandardOutput.ReadToEnd();

                // DNS is set only in the STATIC stage, and only when the checkbox is ticked. The
                // recommended and DHCP stages never change DNS.
                if (AdapterWizardStage == ADAPTER_WIZARD_STAGE.STATIC)
                {
                    if (cbDNS.IsChecked == true)
                    {
                        txtLog.Text += "\r\n";
                        IPAddress dnsAddress;
                        // TryParse does not throw. A bad DNS text is reported in the log, but the
                        // method carries on and still returns true.
                        if (!IPAddress.TryParse(txtDNS.Text, out dnsAddress))
                        {
                            txtLog.Text += "Invalid DNS address, the DNS setting was not changed.";
                        }
                        else
                        {
                            commandTitle = "Set DNS";
                            // The parsed address's ToString is sent rather than the raw text, so
                            // netsh receives the address in its normal printed form.
                            netshStartInfo.Arguments = "interface ip set dns \"" + AdapterName + "\" static " + dnsAddress.ToString() + " primary ";
                            netshStartInfo.UseShellExecute = false;
                            netshProcess.StartInfo = netshStartInfo;
                            netshProcess.StartInfo.RedirectStandardOutput = true;
                            netshProcess.Start();
                            txtLog.Text += commandTitle + "\r\n" + netshStartInfo.Arguments + "\r\r\n" + netshProcess.StandardOutput.ReadToEnd();
                        }
                    }
                }

                // The rename runs in every apply stage when the name box differs from the current
                // name. The comparison uses the text before quotes are stripped.
                if (AdapterName != txtName.Text)
                {
                    // AdapterName now names an adapter that no longer exists under that name, so
                    // going back is blocked. The applied stage that follows does not show the
                    // button again.
                    btnGoBack.Visibility = System.Windows.Visibility.Hidden;

                    txtLog.Text += "\r\n";
                    commandTitle = "Set Adapter Name";
                    // The old name selects the adapter, and the stripped text becomes its new
                    // name.
                    netshStartInfo.Arguments = "interface set interface name=\"" + AdapterName + "\" newname=\"" + StripQuotes(txtName.Text) + "\" ";
                    netshStartInfo.UseShellExecute = false;
                    netshProcess.StartInfo = netshStartInfo;
                    netshProcess.StartInfo.RedirectStandardOutput = true;
                    netshProcess.Start();
                    txtLog.Text += commandTitle + "\r\n" + netshStartInfo.Arguments + "\r\r\n" + netshProcess.StandardOutput.ReadToEnd();
                    txtLog.Text += "Since you changed the network name, you will need to close this window and then reopen it before you may make any other changes to the Network Adapter.";
                }
                // Disposing is reached only when no exception was thrown earlier in the block.
                netshProcess.Dispose();
            }
            catch
            {
            }
            // These lines run whether or not the netsh block threw, so the log always ends with
            // "Finished".
            txtLog.Text += "\r\n";
            txtLog.Text += "\r\n";
            txtLog.Text += "Finished";
            return true;
        }

        /// <summary>
        /// Sends the same fixed address, mask and gateway as the recommended stage, with no checks
        /// or prompts, and always renames the adapter. It returns nothing, and any exception is
        /// swallowed, leaving the log as far as it got.
        /// </summary>
        public void SetToSmoothStepperStandard()
        {
            try
            {
                string commandTitle = "";
                Process netshProcess = new Process();
                ProcessStartInfo netshStartInfo = new ProcessStartInfo("netsh", "");

                commandTitle = "Set IP statically";
                netshStartInfo.Arguments = "interface ip set address name=\"" + AdapterName + "\" source=static    addr=10.9.9.2    mask=255.255.255.0    gateway=10.9.9.9      gwmetric=9999 ";
                netshStartInfo.UseShellExecute = false;
                netshProcess.StartInfo = netshStartInfo;
                netshProcess.StartInfo.RedirectStandardOutput = true;
                netshProcess.Start();
                txtLog.Text = commandTitle + "\r\n" + netshStartInfo.Arguments + "\r\r\n" + netshProcess.StandardOutput.ReadToEnd();

                // The counter is raised and saved before the rename runs, so a failed rename still
                // uses up a number. For example, a stored value of 3 is saved as 4, and the
                // adapter is renamed "SmoothStepper Network 4".
                Properties.Settings.Default.NetworkNameNumber += 1;
                Properties.Settings.Default.Save();

                // After the rename, AdapterName no longer matches the adapter, so going back is
                // blocked here as well.
                btnGoBack.Visibility = System.Windows.Visibility.Hidden;

                txtLog.Text += "\r\n";
                commandTitle = "Set Adapter Name";
                netshStartInfo.Arguments = "interface set interface name=\"" + AdapterName + "\" newname=\"SmoothStepper Network " + Properties.Settings.Default.NetworkNameNumber + "\" ";
                netshStartInfo.UseShellExecute = false;
                netshProcess.StartInfo = netshStartInfo;
                netshProcess.StartInfo.RedirectStandardOutput = true;
                netshProcess.Start();
                txtLog.Text += commandTitle + "\r\n" + netshStartInfo.Arguments + "\r\r\n" + netshProcess.StandardOutput.ReadToEnd();
                txtLog.Text += "Since you changed the network name, you will need to close this window and then reopen it before you may make any other changes to the Network Adapter.";
                netshProcess.Dispose();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Reads IsChecked rather than assuming a tick, so it gives the right visibility whichever
        /// checkbox event calls it. IsChecked is a nullable bool, and a null (indeterminate) state
        /// counts as unticked and hides the box.
        /// </summary>
        private void cbDNS_Checked(object sender, RoutedEventArgs e)
        {
            if (cbDNS.IsChecked == true)
            {
                txtDNS.Visibility = System.Windows.Visibility.Visible;
            }
            else
            {
                txtDNS.Visibility = System.Windows.Visibility.Hidden;
            }
        }
    }
}
