using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace PerennisMQ;

/// <summary>
/// Windows entry point: opens the hosted PerennisMQ business workbench in a browser.
/// Prefers Microsoft Edge in app mode, then falls back to the system default browser.
/// </summary>
internal static class Program
{
    /// <summary>Live PerennisMQ business workbench URL.</summary>
    internal const string WorkspaceUrl = "https://perennismq-business-workbench.example";

    [STAThread]
    private static void Main()
    {
        ApplicationConfiguration.Initialize();

        // Edge may be installed per machine or per user, so each root is probed in turn until one
        // launch succeeds.
        foreach (Environment.SpecialFolder folder in new[]
        {
            Environment.SpecialFolder.ProgramFilesX86,
            Environment.SpecialFolder.ProgramFiles,
            Environment.SpecialFolder.LocalApplicationData
        })
        {
            string? dir = Environment.GetFolderPath(folder);
            if (string.IsNullOrEmpty(dir))
                continue;

            string edge = Path.Combine(dir, "Microsoft", "Edge", "Application", "msedge.exe");
            if (!File.Exists(edge))
                continue;

            try
            {
                // With --app Edge opens the URL in a window without tabs or an address bar.
                string appArgument = "--app=" + WorkspaceUrl;
                // Shell execution is off so msedge.exe starts directly, passing the argument
                // through unaltered.
                var psi = new ProcessStartInfo(edge)
                {
                    UseShellExecute = false,
                    Arguments = appArgument
                };

                // A null result or Win32Exception moves on to the next folder, then to the default
                // browser.
                if (Process.Start(psi) is not null)
                    return;
            }
            catch (Win32Exception)
            {
            }
        }

        try
        {
            // Shell execution hands the URL to whatever browser Windows associates with https
            // links. A browser that is already running takes the URL without a new process, so a
            // null result is a success too.
            Process.Start(new ProcessStartInfo(WorkspaceUrl) { UseShellExecute = true });
            return;
        }
        catch (Win32Exception)
        {
        }

        // Reached only when no launch succeeded, so the user still gets the address.
        Form form = new()
        {
            Text = "PerennisMQ — could not open workspace",
            Width = 620,
            Height = 220,
            StartPosition = FormStartPosition.CenterScreen,
            Icon = Icon.ExtractAssociatedIcon(Application.ExecutablePath)!
        };

        TextBox box = new()
        {
            Multiline = true,
            ReadOnly = true,
            Dock = DockStyle.Fill,
            Text =
                "PerennisMQ could not start your browser. Open Microsoft Edge or your usual browser and visit:\r\n\r\n" +
                WorkspaceUrl + "\r\n\r\n" +
                "Start sign-in from the workspace homepage, not from an old sign-in or error-page link."
        };

        try
        {
            // Run blocks until the window closes; finally then disposes the form and its text box.
            form.Controls.Add(box);
            Application.Run(form);
        }
        finally
        {
            form.Dispose();
        }
    }
}
