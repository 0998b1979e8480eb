using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Windows.Browser;

namespace WcfDataServiceSample.SL {
  public partial class App : Application {

    public App() {
      this.Startup += this.Application_Startup;
      this.Exit += this.Application_Exit;
      this.UnhandledException += this.Application_UnhandledException;

      InitializeComponent();
    }

    private void Application_Startup(object sender, StartupEventArgs e) {
      this.RootVisual = new MainPage();
    }

    private void Application_Exit(object sender, EventArgs e) {
    }

    private void Application_UnhandledException(object sender, ApplicationUnhandledExceptionEventArgs e) {
      // If the application is running outside of the debugger, report the exception using
      // the browser's error mechanism. On IE this will display it a yellow alert icon in the status bar
      // and Firefox will display a script error.
      if (!Debugger.IsAttached) {

        // NOTE: This will allow the application to continue running after an exception has been thrown
        // but not handled. For production applications, this error handling should be replaced with
        // something that will report the error to the website and stop the application.
        e.Handled = true;
        // Deferred through the dispatcher so the report runs after this handler has returned and
        // the exception is marked handled.
        Deployment.Current.Dispatcher.BeginInvoke(delegate { ReportErrorToDOM(e); });
      }
    }

    private void ReportErrorToDOM(ApplicationUnhandledExceptionEventArgs e) {
      try {
        string errorMsg = e.ExceptionObject.Message + e.ExceptionObject.StackTrace;
        // Backslashes are doubled first so that the "\\n" added for CRLF is not doubled again.
        // Double quotes become single quotes so they cannot close the JavaScript string literal.
        // For example, a"b CR LF c becomes a'b\nc, and a lone CR or LF becomes a space.
        errorMsg = errorMsg.Replace("\\", "\\\\").Replace('"', '\'').Replace("\r\n", "\\n").Replace('\r', ' ').Replace('\n', ' ');

        // Any failure to reach the page is swallowed, so reporting never raises a second unhandled
        // exception.
        HtmlPage.Window.Eval("throw new Error(\"Unhandled Error in Silverlight Application " + errorMsg + "\");");
      } catch (Exception) {
      }
    }
  }
}
