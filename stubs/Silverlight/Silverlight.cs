// Stand-in for the Silverlight 5 plug-in runtime, a host program that can't be had here: only the
// types and members that src/ and the start call. Run and Close do the plug-in's part.
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Xml.Linq;

namespace System.Windows {
  public delegate void StartupEventHandler(object sender, StartupEventArgs e);

  public class StartupEventArgs : EventArgs {
  }

  public class ApplicationUnhandledExceptionEventArgs : EventArgs {
    public Exception ExceptionObject { get; set; }
    public bool Handled { get; set; }
  }

  public class UIElement {
  }

  public class Application {
    private bool closed;

    public Application() {
      Current = this;
    }

    public static Application Current { get; private set; }
    public UIElement RootVisual { get; set; }
    public event StartupEventHandler Startup;
    public event EventHandler Exit;
    public event EventHandler<ApplicationUnhandledExceptionEventArgs> UnhandledException;

    // Reads the XAML that the URI ("/Assembly;component/Name.xaml") names from the component's
    // assembly, where it is embedded under its own name.
    public static void LoadComponent(object component, Uri resourceLocator) {
      string[] parts = resourceLocator.OriginalString.TrimStart('/').Split(";component/");
      Type type = component.GetType();
      Stream xaml = parts[0] == type.Assembly.GetName().Name ? type.Assembly.GetManifestResourceStream(parts[1]) : null;
      if (xaml == null) {
        throw new InvalidOperationException("No XAML at " + resourceLocator);
      }
      XAttribute xClass = XElement.Load(xaml).Attribute(XName.Get("Class", "http://schemas.microsoft.com/winfx/2006/xaml"));
      if (xClass == null || xClass.Value != type.FullName) {
        throw new InvalidOperationException(resourceLocator + " is not the XAML of " + type.FullName);
      }
    }

    // Runs the application as the plug-in does, on the calling thread, until Close.
    public void Run() {
      this.Route(() => this.Startup?.Invoke(this, new StartupEventArgs()));
      while (!this.closed) {
        this.Route(Deployment.Current.Dispatcher.Take());
      }
      this.Exit?.Invoke(this, EventArgs.Empty);
    }

    // Closes the page once the calls queued before it have run.
    public void Close() {
      Deployment.Current.Dispatcher.BeginInvoke(() => this.closed = true);
    }

    private void Route(Action action) {
      try {
        action();
      } catch (Exception exception) {
        ApplicationUnhandledExceptionEventArgs e = new ApplicationUnhandledExceptionEventArgs { ExceptionObject = exception };
        this.UnhandledException?.Invoke(this, e);
        if (!e.Handled) {
          throw;
        }
      }
    }
  }

  public class Deployment {
    public static Deployment Current { get; } = new Deployment();
    public Threading.Dispatcher Dispatcher { get; } = new Threading.Dispatcher();
  }

  public static class MessageBox {
    public static void Show(string messageText) {
      Console.WriteLine(messageText);
    }
  }
}

namespace System.Windows.Threading {
  public class Dispatcher {
    private readonly BlockingCollection<Action> queue = new BlockingCollection<Action>();

    public void BeginInvoke(Action a) {
      this.queue.Add(a);
    }

    internal Action Take() {
      return this.queue.Take();
    }
  }
}

namespace System.Windows.Controls {
  public class UserControl : UIElement {
  }
}

namespace System.Windows.Browser {
  public static class HtmlPage {
    public static HtmlWindow Window { get; } = new HtmlWindow();
  }

  public class HtmlWindow {
    // Shows the script as a page's error console would, and evaluates nothing.
    public object Eval(string code) {
      Console.Error.WriteLine(code);
      return null;
    }
  }
}

// using directives name these namespaces, and a namespace with no type does not cross assemblies.
namespace System.Windows.Ink {
  public class Stroke {
  }
}

namespace System.Windows.Media.Animation {
  public class Storyboard {
  }
}
