/*
 * Shows one SmoothStepper's details as a multi-line text block in a window; every value is set
 * once in the constructor and nothing updates it afterwards.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace Smooth_Stepper_Config_App {
    /// <summary>
    /// Interaction logic for DetailsWindowSmoothStepper.xaml
    /// </summary>
    public partial class DetailsWindowSmoothStepper : Window {
        public DetailsWindowSmoothStepper(int SmoothStepperID,
            string SmoothStepperMac,
            string SmoothStepperIP,
            string SmoothStepperName,
            string SmoothStepperAdapterType,
            string SmoothStepperAdapterIP,
            string SmoothStepperBootpPacketsReceived,
            byte[] SmoothStepperPayload) {
            // Must run before TextBoxMain is used, since it creates the named controls from the
            // XAML.
            InitializeComponent();
            this.Title = "SmoothStepper Details";
            // The payload bytes are decoded as UTF-8, so invalid sequences show as replacement
            // characters, and a null payload throws ArgumentNullException before the text is set.
            this.TextBoxMain.Text = "SmoothStepper"
                                    + "\r\n   ID = " + SmoothStepperID.ToString()
                                    + "\r\n   MAC = " + SmoothStepperMac
                                    + "\r\n   IP = " + SmoothStepperIP
                                    + "\r\n   Name = " + SmoothStepperName
                                    + "\r\n   Adapter Type = " + SmoothStepperAdapterType
                                    + "\r\n   Adapter IP =" + SmoothStepperAdapterIP
                                    + "\r\n   BOOTP Packets Received = " + SmoothStepperBootpPacketsReceived
                                    + "\r\n   Payload Data = " + System.Text.Encoding.UTF8.GetString(SmoothStepperPayload);
        }
    }
}
