/*
 * Drives a WPF window that shows the pins of three ports as LED images, each with a toggle button
 * for output pins and a switch for the direction of pins 2 to 9 on ports 2 and 3. Pin state lives
 * in three arrays indexed by pin number, plus two direction fields and a connection state. Every
 * change goes through the same path: a click handler changes the arrays or the direction, then
 * calls UpdateIOStates, which repaints every LED and button visibility from that state. The window
 * starts Uninitialized and becomes Connected the first time a port 2 or port 3 direction switch is
 * clicked. In the Uninitialized state each repaint resets the arrays, so output toggles made
 * before then do not persist.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Media.Imaging;

namespace Smooth_Stepper_Config_App
{
    /// <summary>
    /// Interaction logic for ess_io.xaml
    /// </summary>
    public partial class ESS_IO : Window
    {
        /// <summary>
        /// Builds the window and paints the starting pin layout, with all pins shown as unknown.
        /// </summary>
        public ESS_IO()
        {
            // This must run before UpdateIOStates because it creates the named Image and Button
            // elements (ledP1P10, btnToggleOutputP1P01 and so on) that the repaint writes to;
            // those fields would still be null without it.
            InitializeComponent();

            // Two connection states:
            //      Uninitialized: no pin state is known yet
            //      Connected: pin states are shown and can be changed
            CurrentState = EssState.Uninitialized;

            // The first repaint takes the Uninitialized branch, which fills the pin arrays with
            // their starting IN or Low values. Until this call, every array entry holds the enum
            // default, IN.
            UpdateIOStates();
        }

        /// <summary>
        /// The handler takes CancelEventArgs and never sets e.Cancel, so the close goes ahead;
        /// Shutdown then ends the whole application, not only this window.
        /// </summary>
        private void Menu_Exit_Click(object sender, CancelEventArgs e)
        {
            // Closing this window shuts down the application
            Application.Current.Shutdown();
        }

        /// <summary>
        /// Selects which branch of UpdateIOStates runs. Uninitialized resets state and shows
        /// placeholder images, while Connected paints images from the pin arrays.
        /// </summary>
        private enum EssState
        {
            Uninitialized,
            Connected
        }
        /// <summary>
        /// Set to Connected only by the two direction-switch handlers. Nothing in this class sets
        /// it back to Uninitialized, so once connected the window stays connected.
        /// </summary>
        private EssState CurrentState;

        // Ports 02 and 03 pins 2-9 have a direction bit that need to be set.

        private enum Pins2to9Dir
        {
            /// <summary>
            /// TBD is never assigned here. The repaint and the switch handlers compare only against
            /// In, so TBD would act like Out when painting and switch to In on the next click.
            /// </summary>
            TBD,
            In,
            Out
        }
        /// <summary>
        /// Both directions start as In to match the Uninitialized paint, which shows pins 2 to 9 of
        /// ports 2 and 3 as inputs with hidden toggle buttons.
        /// </summary>
        private Pins2to9Dir Port2Pins2to9 = Pins2to9Dir.In;
        private Pins2to9Dir Port3Pins2to9 = Pins2to9Dir.In;

        /// <summary>
        /// Per-pin state in the port arrays. IN marks a pin used as an input, and GetImagePortPin
        /// shows it as Red. High and Low are the output levels that ToggleOutputPin flips between.
        /// IN is the default (value 0), so any entry never assigned reads as IN.
        /// </summary>
        private enum OutputPin
        {
            IN,
            High,
            Low
        }

        // Store the initial fields

        private static Uri uriInHigh = new System.Uri("Images/InHigh.png", UriKind.Relative);
        /// <summary>
        /// These instance field initializers can use the static Uri fields because static fields
        /// are set before any instance is created. Each BitmapImage is built once per window and
        /// the same object is assigned to many Image controls.
        /// </summary>
        private BitmapImage InHigh = new BitmapImage(uriInHigh);

        private static Uri uriInLow = new System.Uri("Images/InLow.png", UriKind.Relative);
        private BitmapImage InLow = new BitmapImage(uriInLow);

        private static Uri uriInUnknown = new System.Uri("Images/InUnknown.png", UriKind.Relative);
        /// <summary>
        /// Placeholder for an input pin whose level is not known. The repaint uses it for every
        /// input in both states.
        /// </summary>
        private BitmapImage InUnknown = new BitmapImage(uriInUnknown );

        private static Uri uriOutHigh = new System.Uri("Images/OutHigh.png", UriKind.Relative);
        private BitmapImage OutHigh = new BitmapImage(uriOutHigh);

        private static Uri uriOutLow = new System.Uri("Images/OutLow.png", UriKind.Relative);
        private BitmapImage OutLow = new BitmapImage(uriOutLow);

        private static Uri uriOutUnknown = new System.Uri("Images/OutUnknown.png", UriKind.Relative);
        /// <summary>
        /// Placeholder shown for every output pin while Uninitialized, even though the array holds
        /// Low at that point.
        /// </summary>
        private BitmapImage OutUnknown = new BitmapImage(uriOutUnknown);

        private static Uri uriRed = new System.Uri("Images/Red.png", UriKind.Relative);
        /// <summary>
        /// Fallback image from GetImagePortPin for a pin whose state is IN, or for a port number
        /// other than 1 to 3.
        /// </summary>
        private BitmapImage Red = new BitmapImage(uriRed);

        /// <summary>
        /// Each array has 18 entries, so a pin number 1 to 17 is used directly as the index and
        /// entry 0 is never touched. A pin number above 17 or below 0 throws
        /// IndexOutOfRangeException in ToggleOutputPin and GetImagePortPin.
        /// </summary>
        private OutputPin[] Port1Pins = new OutputPin[18];
        private OutputPin[] Port2Pins = new OutputPin[18];
        private OutputPin[] Port3Pins = new OutputPin[18];


        /// <summary>
        /// Flips one pin and repaints. Any state other than High becomes High, so Low goes to High
        /// but IN also goes to High. For example, Port1Pins[3] = Low becomes High after one call
        /// and Low after a second. A port other than 1 to 3 changes nothing, but the repaint still
        /// runs.
        /// </summary>
        private void ToggleOutputPin(int Port, int Pin)
        {
            // Toggle the Pin, on that Port

            if (Port == 1)                                      // Port 01 outputs
            {
                if (Port1Pins[Pin] == OutputPin.High)
                    Port1Pins[Pin] = OutputPin.Low;
                else
                    Port1Pins[Pin] = OutputPin.High;
            }
            else if (Port == 2)                                  // Port 02 outputs
            {
                if (Port2Pins[Pin] == OutputPin.High)
                    Port2Pins[Pin] = OutputPin.Low;
                else
                    Port2Pins[Pin] = OutputPin.High;
            }
            else if (Port == 3)                                  // Port 03 outputs
            {
                if (Port3Pins[Pin] == OutputPin.High)
                    Port3Pins[Pin] = OutputPin.Low;
                else
                    Port3Pins[Pin] = OutputPin.High;
            }
            
            // While CurrentState is Uninitialized, this repaint writes Low back into every output
            // entry and shows OutUnknown, so the flip above is overwritten at once. Toggles show
            // up only after a direction switch has set Connected.
            UpdateIOStates();
        }

        /// <summary>
        /// Maps a pin's array state to the image for an output LED: High gives OutHigh, Low gives
        /// OutLow, and IN gives Red. The repaint calls it only in the Connected state, for port 1
        /// outputs, for port 2 and 3 pins 1, 14, 16 and 17, and for pins 2 to 9 when that port's
        /// direction is not In.
        /// </summary>
        private BitmapImage GetImagePortPin(int Port, int Pin)
        {
            if (Port == 1)                                  // Port 01
            {
                if (Port1Pins[Pin] == OutputPin.High)
                    return OutHigh;
                else if (Port1Pins[Pin] == OutputPin.Low)
                    return OutLow;
                else
                    return Red;
            }
            else if (Port == 2)                             // Port 02
            {
                if (Port2Pins[Pin] == OutputPin.High)
                    return OutHigh;
                else if (Port2Pins[Pin] == OutputPin.Low)
                    return OutLow;
                else
                    return Red;
            }
            else if (Port == 3)                             // Port 03
            {
                if (Port3Pins[Pin] == OutputPin.High)
                    return OutHigh;
                else if (Port3Pins[Pin] == OutputPin.Low)
                    return OutLow;
                else
                    return Red;
            }

            // Reached only for a port number outside 1 to 3. An out-of-range pin on a valid port
            // throws before this line is reached.
            return Red;                                     // Return RED if something fails.
        }

        /// <summary>
        /// Repaints the whole window from CurrentState, the two direction fields and the pin
        /// arrays. The two if blocks are independent, but nothing inside them changes CurrentState,
        /// so only one runs per call. The Uninitialized block writes both the images and the array
        /// state. The Connected block mostly reads the arrays, and only port 2's input branch
        /// writes them.
        /// </summary>
        private void UpdateIOStates()
        {
            // Resets the layout on every call while Uninitialized. Pins 10 to 13 and 15 of every
            // port, plus pins 2 to 9 of ports 2 and 3, become IN. The remaining pins become Low
            // outputs. This happens whatever the direction fields hold.
            if (CurrentState == EssState.Uninitialized)
            {
                // Port 01 - Inputs:
                // Inputs are: 10-13, 15
                ledP1P10.Source = InUnknown;
                ledP1P11.Source = InUnknown;
                ledP1P12.Source = InUnknown;
                ledP1P13.Source = InUnknown;
                ledP1P15.Source = InUnknown;
                Port1Pins[10] = OutputPin.IN;
                Port1Pins[11] = OutputPin.IN;
                Port1Pins[12] = OutputPin.IN;
                Port1Pins[13] = OutputPin.IN;
                // Pin 14 sits between the input pins, so it is skipped here and set to Low below
                // as an output.
                Port1Pins[15] = OutputPin.IN;

                // Port 02 - Inputs:
                // Inputs are: 10-13, 15
                ledP2P10.Source = InUnknown;
                ledP2P11.Source = InUnknown;
                ledP2P12.Source = InUnknown;
                ledP2P13.Source = InUnknown;
                ledP2P15.Source = InUnknown;
                Port2Pins[10] = OutputPin.IN;
                Port2Pins[11] = OutputPin.IN;
                Port2Pins[12] = OutputPin.IN;
                Port2Pins[13] = OutputPin.IN;
                Port2Pins[15] = OutputPin.IN;

                // Port 03 - Inputs:
                // Inputs are: 10-13, 15
                ledP3P10.Source = InUnknown;
                ledP3P11.Source = InUnknown;
                ledP3P12.Source = InUnknown;
                ledP3P13.Source = InUnknown;
                ledP3P15.Source = InUnknown;
                Port3Pins[10] = OutputPin.IN;
                Port3Pins[11] = OutputPin.IN;
                Port3Pins[12] = OutputPin.IN;
                Port3Pins[13] = OutputPin.IN;
                Port3Pins[15] = OutputPin.IN;

                // Port 02, as inputs, we have pins 2 to 9
                
                ledP2P02.Source = InUnknown;
                ledP2P03.Source = InUnknown;
                ledP2P04.Source = InUnknown;
                ledP2P05.Source = InUnknown;
                ledP2P06.Source = InUnknown;
                ledP2P07.Source = InUnknown;
                ledP2P08.Source = InUnknown;
                ledP2P09.Source = InUnknown;
                Port2Pins[2] = OutputPin.IN;
                Port2Pins[3] = OutputPin.IN;
                Port2Pins[4] = OutputPin.IN;
                Port2Pins[5] = OutputPin.IN;
                Port2Pins[6] = OutputPin.IN;
                Port2Pins[7] = OutputPin.IN;
                Port2Pins[8] = OutputPin.IN;
                Port2Pins[9] = OutputPin.IN;

                // Hiding the toggle buttons of input pins keeps ToggleOutputPin from being reached
                // for them, which would otherwise turn an IN entry into High.
                btnToggleOutputP2P02.Visibility = Visibility.Hidden;
                btnToggleOutputP2P03.Visibility = Visibility.Hidden;
                btnToggleOutputP2P04.Visibility = Visibility.Hidden;
                btnToggleOutputP2P05.Visibility = Visibility.Hidden;
                btnToggleOutputP2P06.Visibility = Visibility.Hidden;
                btnToggleOutputP2P07.Visibility = Visibility.Hidden;
                btnToggleOutputP2P08.Visibility = Visibility.Hidden;
                btnToggleOutputP2P09.Visibility = Visibility.Hidden;

                // Port 03, as inputs, we have pins 2 to 9

                ledP3P02.Source = InUnknown;
                ledP3P03.Source = InUnknown;
                ledP3P04.Source = InUnknown;
                ledP3P05.Source = InUnknown;
                ledP3P06.Source = InUnknown;
                ledP3P07.Source = InUnknown;
                ledP3P08.Source = InUnknown;
                ledP3P09.Source = InUnknown;
                Port3Pins[2] = OutputPin.IN;
                Port3Pins[3] = OutputPin.IN;
                Port3Pins[4] = OutputPin.IN;
                Port3Pins[5] = OutputPin.IN;
                Port3Pins[6] = OutputPin.IN;
                Port3Pins[7] = OutputPin.IN;
                Port3Pins[8] = OutputPin.IN;
                Port3Pins[9] = OutputPin.IN;

                btnToggleOutputP3P02.Visibility = Visibility.Hidden;
                btnToggleOutputP3P03.Visibility = Visibility.Hidden;
                btnToggleOutputP3P04.Visibility = Visibility.Hidden;
                btnToggleOutputP3P05.Visibility = Visibility.Hidden;
                btnToggleOutputP3P06.Visibility = Visibility.Hidden;
                btnToggleOutputP3P07.Visibility = Visibility.Hidden;
                btnToggleOutputP3P08.Visibility = Visibility.Hidden;
                btnToggleOutputP3P09.Visibility = Visibility.Hidden;

                // Outputs will have a different UI: toggle buttons
                ledP1P01.Source = OutUnknown;
                ledP1P02.Source = OutUnknown;
                ledP1P03.Source = OutUnknown;
                ledP1P04.Source = OutUnknown;
                ledP1P05.Source = OutUnknown;
                ledP1P06.Source = OutUnknown;
                ledP1P07.Source = OutUnknown;
                ledP1P08.Source = OutUnknown;
                ledP1P09.Source = OutUnknown;
                ledP1P14.Source = OutUnknown;
                ledP1P16.Source = OutUnknown;
                ledP1P17.Source = OutUnknown;
                // Low is the starting value, so the first toggle after connecting turns the pin
                // High. The LED still shows OutUnknown rather than OutLow until the Connected
                // branch paints from the array.
                Port1Pins[1] = OutputPin.Low;
                Port1Pins[2] = OutputPin.Low;
                Port1Pins[3] = OutputPin.Low;
                Port1Pins[4] = OutputPin.Low;
                Port1Pins[5] = OutputPin.Low;
                Port1Pins[6] = OutputPin.Low;
                Port1Pins[7] = OutputPin.Low;
                Port1Pins[8] = OutputPin.Low;
                Port1Pins[9] = OutputPin.Low;
                Port1Pins[14] = OutputPin.Low;
                Port1Pins[16] = OutputPin.Low;
                Port1Pins[17] = OutputPin.Low;

                btnToggleOutputP1P01.Visibility = Visibility.Visible;
                btnToggleOutputP1P02.Visibility = Visibility.Visible;
                btnToggleOutputP1P03.Visibility = Visibility.Visible;
                btnToggleOutputP1P04.Visibility = Visibility.Visible;
                btnToggleOutputP1P05.Visibility = Visibility.Visible;
                btnToggleOutputP1P06.Visibility = Visibility.Visible;
                btnToggleOutputP1P07.Visibility = Visibility.Visible;
                btnToggleOutputP1P08.Visibility = Visibility.Visible;
                btnToggleOutputP1P09.Visibility = Visibility.Visible;
                btnToggleOutputP1P14.Visibility = Visibility.Visible;
                btnToggleOutputP1P16.Visibility = Visibility.Visible;
                btnToggleOutputP1P17.Visibility = Visibility.Visible;

                // Outputs will have a different UI: toggle buttons
                ledP2P01.Source = OutUnknown;
                ledP2P14.Source = OutUnknown;
                ledP2P16.Source = OutUnknown;
                ledP2P17.Source = OutUnknown;
                // On ports 2 and 3, only pins 1, 14, 16 and 17 are fixed outputs. Their pins 2 to
                // 9 follow the direction switch instead.
                Port2Pins[1] = OutputPin.Low;
                Port2Pins[14] = OutputPin.Low;
                Port2Pins[16] = OutputPin.Low;
                Port2Pins[17] = OutputPin.Low;

                btnToggleOutputP2P01.Visibility = Visibility.Visible;
                btnToggleOutputP2P14.Visibility = Visibility.Visible;
                btnToggleOutputP2P16.Visibility = Visibility.Visible;
                btnToggleOutputP2P17.Visibility = Visibility.Visible;

                // Outputs will have a different UI: toggle buttons
                ledP3P01.Source = OutUnknown;
                ledP3P14.Source = OutUnknown;
                ledP3P16.Source = OutUnknown;
                ledP3P17.Source = OutUnknown;
                Port3Pins[1] = OutputPin.Low;
                Port3Pins[14] = OutputPin.Low;
                Port3Pins[16] = OutputPin.Low;
                Port3Pins[17] = OutputPin.Low;

                btnToggleOutputP3P01.Visibility = Visibility.Visible;
                btnToggleOutputP3P14.Visibility = Visibility.Visible;
                btnToggleOutputP3P16.Visibility = Visibility.Visible;
                btnToggleOutputP3P17.Visibility = Visibility.Visible;
            }
           
            // Once Connected, output LEDs are painted from the arrays through GetImagePortPin.
            // Input LEDs are still set to InUnknown, because no input level is read anywhere in
            // this class.
            if (CurrentState == EssState.Connected)                        // Enabled? Get Real Color
            {
                // Port 01 - Inputs
                // Inputs are: 10-13, 15
                ledP1P10.Source = InUnknown;
                ledP1P11.Source = InUnknown;
                ledP1P12.Source = InUnknown;
                ledP1P13.Source = InUnknown;
                ledP1P15.Source = InUnknown;

                // Port 02 - Inputs
                // Inputs are: 10-13, 15
                ledP2P10.Source = InUnknown;
                ledP2P11.Source = InUnknown;
                ledP2P12.Source = InUnknown;
                ledP2P13.Source = InUnknown;
                ledP2P15.Source = InUnknown;

                // Port 03 - Inputs
                // Inputs are: 10-13, 15
                ledP3P10.Source = InUnknown;
                ledP3P11.Source = InUnknown;
                ledP3P12.Source = InUnknown;
                ledP3P13.Source = InUnknown;
                ledP3P15.Source = InUnknown;


                // Port 02 - Special mode. Different coloring


                if (Port2Pins2to9 == Pins2to9Dir.In)                         // Input: Need to Update
                {
                    // Port 02, as inputs, we have pins 2 to 9

                    ledP2P02.Source = InUnknown;
                    ledP2P03.Source = InUnknown;
                    ledP2P04.Source = InUnknown;
                    ledP2P05.Source = InUnknown;
                    ledP2P06.Source = InUnknown;
                    ledP2P07.Source = InUnknown;
                    ledP2P08.Source = InUnknown;
                    ledP2P09.Source = InUnknown;
                    // Rewrites IN into port 2 pins 2 to 9 even though the switch handler has
                    // already done so. The matching port 3 branch below does not do this and
                    // relies on the handler alone.
                    Port2Pins[2] = OutputPin.IN;
                    Port2Pins[3] = OutputPin.IN;
                    Port2Pins[4] = OutputPin.IN;
                    Port2Pins[5] = OutputPin.IN;
                    Port2Pins[6] = OutputPin.IN;
                    Port2Pins[7] = OutputPin.IN;
                    Port2Pins[8] = OutputPin.IN;
                    Port2Pins[9] = OutputPin.IN;

                    btnToggleOutputP2P02.Visibility = Visibility.Hidden;
                    btnToggleOutputP2P03.Visibility = Visibility.Hidden;
                    btnToggleOutputP2P04.Visibility = Visibility.Hidden;
                    btnToggleOutputP2P05.Visibility = Visibility.Hidden;
                    btnToggleOutputP2P06.Visibility = Visibility.Hidden;
                    btnToggleOutputP2P07.Visibility = Visibility.Hidden;
                    btnToggleOutputP2P08.Visibility = Visibility.Hidden;
                    btnToggleOutputP2P09.Visibility = Visibility.Hidden;
                }
                else                                                        // Display the Output as dipslayed:
                {

                    // Reached when Port2Pins2to9 is Out (or TBD). Right after a switch to Out, the
                    // handler has set these pins to Low, so each LED shows OutLow, and a later
                    // toggle changes just that one pin's image.
                    ledP2P02.Source = GetImagePortPin(2, 2);
                    ledP2P03.Source = GetImagePortPin(2, 3);
                    ledP2P04.Source = GetImagePortPin(2, 4);
                    ledP2P05.Source = GetImagePortPin(2, 5);
                    ledP2P06.Source = GetImagePortPin(2, 6);
                    ledP2P07.Source = GetImagePortPin(2, 7);
                    ledP2P08.Source = GetImagePortPin(2, 8);
                    ledP2P09.Source = GetImagePortPin(2, 9);

                    btnToggleOutputP2P02.Visibility = Visibility.Visible;
                    btnToggleOutputP2P03.Visibility = Visibility.Visible;
                    btnToggleOutputP2P04.Visibility = Visibility.Visible;
                    btnToggleOutputP2P05.Visibility = Visibility.Visible;
                    btnToggleOutputP2P06.Visibility = Visibility.Visible;
                    btnToggleOutputP2P07.Visibility = Visibility.Visible;
                    btnToggleOutputP2P08.Visibility = Visibility.Visible;
                    btnToggleOutputP2P09.Visibility = Visibility.Visible;
                }




                // Same split for port 3. Unlike port 2, the input branch only changes images and
                // visibility and leaves Port3Pins untouched.
                if (Port3Pins2to9 == Pins2to9Dir.In)                         // Input: Need to Update
                {
                    ledP3P02.Source = InUnknown;
                    ledP3P03.Source = InUnknown;
                    ledP3P04.Source = InUnknown;
                    ledP3P05.Source = InUnknown;
                    ledP3P06.Source = InUnknown;
                    ledP3P07.Source = InUnknown;
                    ledP3P08.Source = InUnknown;
                    ledP3P09.Source = InUnknown;

                    btnToggleOutputP3P02.Visibility = Visibility.Hidden;
                    btnToggleOutputP3P03.Visibility = Visibility.Hidden;
                    btnToggleOutputP3P04.Visibility = Visibility.Hidden;
                    btnToggleOutputP3P05.Visibility = Visibility.Hidden;
                    btnToggleOutputP3P06.Visibility = Visibility.Hidden;
                    btnToggleOutputP3P07.Visibility = Visibility.Hidden;
                    btnToggleOutputP3P08.Visibility = Visibility.Hidden;
                    btnToggleOutputP3P09.Visibility = Visibility.Hidden;
                }
                else                                                        // Display the Output as dipslayed:
                {

                    ledP3P02.Source = GetImagePortPin(3, 2);
                    ledP3P03.Source = GetImagePortPin(3, 3);
                    ledP3P04.Source = GetImagePortPin(3, 4);
                    ledP3P05.Source = GetImagePortPin(3, 5);
                    ledP3P06.Source = GetImagePortPin(3, 6);
                    ledP3P07.Source = GetImagePortPin(3, 7);
                    ledP3P08.Source = GetImagePortPin(3, 8);
                    ledP3P09.Source = GetImagePortPin(3, 9);

                    btnToggleOutputP3P02.Visibility = Visibility.Visible;
                    btnToggleOutputP3P03.Visibility = Visibility.Visible;
                    btnToggleOutputP3P04.Visibility = Visibility.Visible;
                    btnToggleOutputP3P05.Visibility = Visibility.Visible;
                    btnToggleOutputP3P06.Visibility = Visibility.Visible;
                    btnToggleOutputP3P07.Visibility = Visibility.Visible;
                    btnToggleOutputP3P08.Visibility = Visibility.Visible;
                    btnToggleOutputP3P09.Visibility = Visibility.Visible;
                }


                // Outputs will have a different testing:
                ledP1P01.Source = GetImagePortPin(1, 1);
                ledP1P02.Source = GetImagePortPin(1, 2);
                ledP1P03.Source = GetImagePortPin(1, 3);
                ledP1P04.Source = GetImagePortPin(1, 4);
                ledP1P05.Source = GetImagePortPin(1, 5);
                ledP1P06.Source = GetImagePortPin(1, 6);
                ledP1P07.Source = GetImagePortPin(1, 7);
                ledP1P08.Source = GetImagePortPin(1, 8);
                ledP1P09.Source = GetImagePortPin(1, 9);
                ledP1P14.Source = GetImagePortPin(1, 14);
                ledP1P16.Source = GetImagePortPin(1, 16);
                ledP1P17.Source = GetImagePortPin(1, 17);

                // Port 1 output buttons are made visible on every Connected repaint, so their
                // visibility does not depend on any earlier state.
                btnToggleOutputP1P01.Visibility = Visibility.Visible;
                btnToggleOutputP1P02.Visibility = Visibility.Visible;
                btnToggleOutputP1P03.Visibility = Visibility.Visible;
                btnToggleOutputP1P04.Visibility = Visibility.Visible;
                btnToggleOutputP1P05.Visibility = Visibility.Visible;
                btnToggleOutputP1P06.Visibility = Visibility.Visible;
                btnToggleOutputP1P07.Visibility = Visibility.Visible;
                btnToggleOutputP1P08.Visibility = Visibility.Visible;
                btnToggleOutputP1P09.Visibility = Visibility.Visible;
                btnToggleOutputP1P14.Visibility = Visibility.Visible;
                btnToggleOutputP1P16.Visibility = Visibility.Visible;
                btnToggleOutputP1P17.Visibility = Visibility.Visible;

                // Outputs will have a different testing:
                ledP2P01.Source = GetImagePortPin(2, 1);
                // Only these four port 2 pins are fixed outputs. Pins 2 to 9 were handled above by
                // direction.
                ledP2P14.Source = GetImagePortPin(2, 14);
                ledP2P16.Source = GetImagePortPin(2, 16);
                ledP2P17.Source = GetImagePortPin(2, 17);

                btnToggleOutputP2P01.Visibility = Visibility.Visible;
                btnToggleOutputP2P14.Visibility = Visibility.Visible;
                btnToggleOutputP2P16.Visibility = Visibility.Visible;
                btnToggleOutputP2P17.Visibility = Visibility.Visible;

                // Outputs will have a different testing:
                ledP3P01.Source = GetImagePortPin(3, 1);
                // Port 3 fixed outputs mirror port 2: pins 1, 14, 16 and 17.
                ledP3P14.Source = GetImagePortPin(3, 14);
                ledP3P16.Source = GetImagePortPin(3, 16);
                ledP3P17.Source = GetImagePortPin(3, 17);

                btnToggleOutputP3P01.Visibility = Visibility.Visible;
                btnToggleOutputP3P14.Visibility = Visibility.Visible;
                btnToggleOutputP3P16.Visibility = Visibility.Visible;
                btnToggleOutputP3P17.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Flips the direction of port 2 pins 2 to 9 and marks the window Connected. CurrentState
        /// must be set before the repaint at the end. Otherwise the Uninitialized branch would run
        /// and force these pins back to IN with their buttons hidden, undoing the switch. The
        /// button visibility set here is set again by the repaint.
        /// </summary>
        private void btnSwitchPort2Pins2to9_Click(object sender, RoutedEventArgs e)
        {
            CurrentState = EssState.Connected;

            // First click: In becomes Out, pins 2 to 9 become Low, and the repaint shows eight
            // OutLow LEDs with visible toggle buttons. Second click: the pins go back to IN and
            // the buttons are hidden. Any earlier High or Low levels are lost, because switching
            // to Out always starts from Low.
            if (Port2Pins2to9 == Pins2to9Dir.In)
            {
                Port2Pins2to9 = Pins2to9Dir.Out;
                Port2Pins[2] = OutputPin.Low;
                Port2Pins[3] = OutputPin.Low;
                Port2Pins[4] = OutputPin.Low;
                Port2Pins[5] = OutputPin.Low;
                Port2Pins[6] = OutputPin.Low;
                Port2Pins[7] = OutputPin.Low;
                Port2Pins[8] = OutputPin.Low;
                Port2Pins[9] = OutputPin.Low;

                btnToggleOutputP2P02.Visibility = Visibility.Visible;
                btnToggleOutputP2P03.Visibility = Visibility.Visible;
                btnToggleOutputP2P04.Visibility = Visibility.Visible;
                btnToggleOutputP2P05.Visibility = Visibility.Visible;
                btnToggleOutputP2P06.Visibility = Visibility.Visible;
                btnToggleOutputP2P07.Visibility = Visibility.Visible;
                btnToggleOutputP2P08.Visibility = Visibility.Visible;
                btnToggleOutputP2P09.Visibility = Visibility.Visible;
            }
            else
            {
                // The else branch also catches TBD, so any direction other than In switches to In.
                Port2Pins2to9 = Pins2to9Dir.In;
                Port2Pins[2] = OutputPin.IN;
                Port2Pins[3] = OutputPin.IN;
                Port2Pins[4] = OutputPin.IN;
                Port2Pins[5] = OutputPin.IN;
                Port2Pins[6] = OutputPin.IN;
                Port2Pins[7] = OutputPin.IN;
                Port2Pins[8] = OutputPin.IN;
                Port2Pins[9] = OutputPin.IN;

                btnToggleOutputP2P02.Visibility = Visibility.Hidden;
                btnToggleOutputP2P03.Visibility = Visibility.Hidden;
                btnToggleOutputP2P04.Visibility = Visibility.Hidden;
                btnToggleOutputP2P05.Visibility = Visibility.Hidden;
                btnToggleOutputP2P06.Visibility = Visibility.Hidden;
                btnToggleOutputP2P07.Visibility = Visibility.Hidden;
                btnToggleOutputP2P08.Visibility = Visibility.Hidden;
                btnToggleOutputP2P09.Visibility = Visibility.Hidden;
            }

            UpdateIOStates();
        }

        /// <summary>
        /// Same flow as the port 2 switch, applied to Port3Pins and the port 3 buttons. Setting
        /// Connected first matters here too, because it keeps the Uninitialized branch from
        /// resetting the new direction.
        /// </summary>
        private void btnSwitchPort3Pins2to9_Click(object sender, RoutedEventArgs e)
        {
            CurrentState = EssState.Connected;

            if (Port3Pins2to9 == Pins2to9Dir.In)
            {
                // Switching to Out starts all eight pins at Low, so the first toggle of any one of
                // them gives High.
                Port3Pins2to9 = Pins2to9Dir.Out;
                Port3Pins[2] = OutputPin.Low;
                Port3Pins[3] = OutputPin.Low;
                Port3Pins[4] = OutputPin.Low;
                Port3Pins[5] = OutputPin.Low;
                Port3Pins[6] = OutputPin.Low;
                Port3Pins[7] = OutputPin.Low;
                Port3Pins[8] = OutputPin.Low;
                Port3Pins[9] = OutputPin.Low;

                btnToggleOutputP3P02.Visibility = Visibility.Visible;
                btnToggleOutputP3P03.Visibility = Visibility.Visible;
                btnToggleOutputP3P04.Visibility = Visibility.Visible;
                btnToggleOutputP3P05.Visibility = Visibility.Visible;
                btnToggleOutputP3P06.Visibility = Visibility.Visible;
                btnToggleOutputP3P07.Visibility = Visibility.Visible;
                btnToggleOutputP3P08.Visibility = Visibility.Visible;
                btnToggleOutputP3P09.Visibility = Visibility.Visible;
            }
            else
            {
                Port3Pins2to9 = Pins2to9Dir.In;
                Port3Pins[2] = OutputPin.IN;
                Port3Pins[3] = OutputPin.IN;
                Port3Pins[4] = OutputPin.IN;
                Port3Pins[5] = OutputPin.IN;
                Port3Pins[6] = OutputPin.IN;
                Port3Pins[7] = OutputPin.IN;
                Port3Pins[8] = OutputPin.IN;
                Port3Pins[9] = OutputPin.IN;

                btnToggleOutputP3P02.Visibility = Visibility.Hidden;
                btnToggleOutputP3P03.Visibility = Visibility.Hidden;
                btnToggleOutputP3P04.Visibility = Visibility.Hidden;
                btnToggleOutputP3P05.Visibility = Visibility.Hidden;
                btnToggleOutputP3P06.Visibility = Visibility.Hidden;
                btnToggleOutputP3P07.Visibility = Visibility.Hidden;
                btnToggleOutputP3P08.Visibility = Visibility.Hidden;
                btnToggleOutputP3P09.Visibility = Visibility.Hidden;
            }

            // In the Connected branch, the port 3 input case does not write Port3Pins, so the IN
            // values set just above are the only ones these pins keep.
            UpdateIOStates();
        }

        #region Outputs - Switch Color

        /// <summary>
        /// Each handler ties one button to a fixed port and pin pair and passes both straight to
        /// ToggleOutputPin. The pin number is the array index. A new output pin needs a matching
        /// named button, a handler here, and entries in both branches of UpdateIOStates.
        /// </summary>
        private void btnToggleOutputP1P01_Click(object sender, RoutedEventArgs e)
        {
            ToggleOutputPin(1, 1);
        }
        private void btnToggleOutputP1P02_Click(object sender, RoutedEventArgs e)
        {
            ToggleOutputPin(1, 2);
        }
        private void btnToggleOutputP1P03_Click(object sender, RoutedEventArgs e)
        {
            ToggleOutputPin(1, 3);
        }
        private void btnToggleOutputP1P04_Click(object sender, RoutedEventArgs e)
        {
            ToggleOutputPin(1, 4);
        }
        private void btnToggleOutputP1P05_Click(object sender, RoutedEventArgs e)
        {
            ToggleOutputPin(1, 5);
        }
        private void btnToggleOutputP1P06_Click(object sender, RoutedEventArgs e)
        {
            ToggleOutputPin(1, 6);
        }
        private void btnToggleOutputP1P07_Click(object sender, RoutedEventArgs e)
        {
            ToggleOutputPin(1, 7);
        }
        private void btnToggleOutputP1P08_Click(object sender, RoutedEventArgs e)
        {
            ToggleOutputPin(1, 8);
        }
        private void btnToggleOutputP1P09_Click(object sender, RoutedEventArgs e)
        {
            ToggleOutputPin(1, 9);
        }
        private void btnToggleOutputP1P14_Click(object sender, RoutedEventArgs e)
        {
            ToggleOutputPin(1, 14);
        }
        private void btnToggleOutputP1P16_Click(object sender, RoutedEventArgs e)
        {
            ToggleOutputPin(1, 16);
        }
        private void btnToggleOutputP1P17_Click(object sender, RoutedEventArgs e)
        {
            ToggleOutputPin(1, 17);
        }

        /// <summary>
        /// Port 2 handlers. Pins 1, 14, 16 and 17 are always outputs. The handlers for pins 2 to 9
        /// are reachable only while Port2Pins2to9 is not In, because only then are their buttons
        /// visible.
        /// </summary>
        private void btnToggleOutputP2P01_Click(object sender, RoutedEventArgs e)
        {
            ToggleOutputPin(2, 1);
        }
        /// <summary>
        /// If this ran while the pin is IN, ToggleOutputPin would set High. The hidden button is
        /// what prevents that.
        /// </summary>
        private void btnToggleOutputP2P02_Click(object sender, RoutedEventArgs e)
        {
            ToggleOutputPin(2, 2);
        }
        private void btnToggleOutputP2P03_Click(object sender, RoutedEventArgs e)
        {
            ToggleOutputPin(2, 3);
        }
        private void btnToggleOutputP2P04_Click(object sender, RoutedEventArgs e)
        {
            ToggleOutputPin(2, 4);
        }
        private void btnToggleOutputP2P05_Click(object sender, RoutedEventArgs e)
        {
            ToggleOutputPin(2, 5);
        }
        private void btnToggleOutputP2P06_Click(object sender, RoutedEventArgs e)
        {
            ToggleOutputPin(2, 6);
        }
        private void btnToggleOutputP2P07_Click(object sender, RoutedEventArgs e)
        {
            ToggleOutputPin(2, 7);
        }
        private void btnToggleOutputP2P08_Click(object sender, RoutedEventArgs e)
        {
            ToggleOutputPin(2, 8);
        }
        private void btnToggleOutputP2P09_Click(object sender, RoutedEventArgs e)
        {
            ToggleOutputPin(2, 9);
        }
        private void btnToggleOutputP2P14_Click(object sender, RoutedEventArgs e)
        {
            ToggleOutputPin(2, 14);
        }
        private void btnToggleOutputP2P16_Click(object sender, RoutedEventArgs e)
        {
            ToggleOutputPin(2, 16);
        }
        private void btnToggleOutputP2P17_Click(object sender, RoutedEventArgs e)
        {
            ToggleOutputPin(2, 17);
        }

        /// <summary>
        /// Port 3 handlers follow the same rules as port 2, with pins 2 to 9 gated by Port3Pins2to9
        /// through button visibility.
        /// </summary>
        private void btnToggleOutputP3P01_Click(object sender, RoutedEventArgs e)
        {
            ToggleOutputPin(3, 1);
        }
        private void btnToggleOutputP3P02_Click(object sender, RoutedEventArgs e)
        {
            ToggleOutputPin(3, 2);
        }
        private void btnToggleOutputP3P03_Click(object sender, RoutedEventArgs e)
        {
            ToggleOutputPin(3, 3);
        }
        private void btnToggleOutputP3P04_Click(object sender, RoutedEventArgs e)
        {
            ToggleOutputPin(3, 4);
        }
        private void btnToggleOutputP3P05_Click(object sender, RoutedEventArgs e)
        {
            ToggleOutputPin(3, 5);
        }
        private void btnToggleOutputP3P06_Click(object sender, RoutedEventArgs e)
        {
            ToggleOutputPin(3, 6);
        }
        private void btnToggleOutputP3P07_Click(object sender, RoutedEventArgs e)
        {
            ToggleOutputPin(3, 7);
        }
        private void btnToggleOutputP3P08_Click(object sender, RoutedEventArgs e)
        {
            ToggleOutputPin(3, 8);
        }
        private void btnToggleOutputP3P09_Click(object sender, RoutedEventArgs e)
        {
            ToggleOutputPin(3, 9);
        }
        private void btnToggleOutputP3P14_Click(object sender, RoutedEventArgs e)
        {
            ToggleOutputPin(3, 14);
        }
        private void btnToggleOutputP3P16_Click(object sender, RoutedEventArgs e)
        {
            ToggleOutputPin(3, 16);
        }
        private void btnToggleOutputP3P17_Click(object sender, RoutedEventArgs e)
        {
            // Pin 17 is the highest index the 18-entry arrays allow. A handler for any larger pin
            // number would throw in ToggleOutputPin.
            ToggleOutputPin(3, 17);
        }

        #endregion
    }
}
