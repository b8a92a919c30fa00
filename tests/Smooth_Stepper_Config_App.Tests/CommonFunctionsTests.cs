/*
 * Checks that a new CommonFunctions, asked for firewall changes before its Windows version is
 * determined, refuses both with a console message and runs no netsh, and that the version it then
 * determines and stores is PRE_XP.
 */
using System;
using System.IO;
using Smooth_Stepper_Config_App;
using Xunit;

public class CommonFunctionsTests
{
    [Fact]
    public void FirewallChangesWaitForTheWindowsVersion_WhichIsPreXpOffWindows()
    {
        var functions = new CommonFunctions();
        var console = new StringWriter();
        TextWriter original = Console.Out;
        // Console output is captured to count the messages, and the finally restores it even if a
        // call throws.
        Console.SetOut(console);
        try
        {
            functions.AddFirewallExceptionForThisApplication();
            functions.RemoveFirewallExceptionForThisApplication();
        }
        finally
        {
            Console.SetOut(original);
        }

        string output = console.ToString();
        // Splitting on the message yields one piece more than its matches, so two means one
        // refusal per call.
        Assert.Equal(2, output.Split(new[] { "Unknown version of Windows... cannot proceed." }, StringSplitOptions.None).Length - 1);
        Assert.DoesNotContain("netsh", output);

        Assert.Equal(WINDOWS_VERSION.PRE_XP, functions.DetermineWindowsVersion());
        Assert.Equal(WINDOWS_VERSION.PRE_XP, functions.GetWindowsVersion());
    }
}
