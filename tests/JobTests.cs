/*
 * Runs App and the NorthwindEntities model end to end against the in-process NorthwindDataService,
 * with Console's output and error streams redirected to two StringWriters, so the message box text
 * and the page's script can be checked. A test that needs the service starts it from a seed file
 * through StartService, and Dispose stops it. RunApp runs App on a worker task until a condition
 * holds. QueryOrders reads the Orders set through a new context each time, so the answer comes
 * from the service and not from entities that an earlier context tracks.
 */
using System;
using System.Collections.Generic;
using System.Data.Services.Client;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using WcfDataServiceSample.SL;
using WcfDataServiceSample.SL.Model;
using Xunit;

// App, the console and the service's port are shared by the whole process.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace WcfDataServiceSample.Tests {
  public class JobTests : IDisposable {
    private static readonly Uri Root = new Uri("http://localhost:15350/NorthwindDataService.svc");
    private readonly StringWriter output = new StringWriter();
    private readonly StringWriter page = new StringWriter();
    private NorthwindDataService service;

    public JobTests() {
      // xUnit builds a new instance for each test, so each test starts with empty writers.
      Console.SetOut(this.output);
      Console.SetError(this.page);
    }

    public void Dispose() {
      this.service?.Stop();
    }

    [Fact]
    public void StartFlipsTheFirstOrdersCarrierAndSavesIt() {
      this.StartService("Orders.xml");
      // Polls until the first order reads SpeedyExpress, so the assertions below see the saved
      // change; after ten seconds the page closes anyway and the assertions report what was saved.
      RunApp(() => QueryOrders()[0].ShipVia == EShipper.SpeedyExpress);
      List<Orders> orders = QueryOrders();
      Assert.Equal(new[] { EShipper.SpeedyExpress, EShipper.SpeedyExpress, EShipper.UnitedPackage }, orders.Select(o => o.ShipVia));
      Assert.Equal((32.38m, new DateTime(1996, 7, 16), null), (orders[0].Freight, orders[0].ShippedDate, orders[0].ShipRegion));

      // A second run on the saved data is expected to move the first order on to FederalShipping
      // and to leave the other two orders as they were.
      RunApp(() => QueryOrders()[0].ShipVia == EShipper.FederalShipping);
      Assert.Equal(new[] { EShipper.FederalShipping, EShipper.SpeedyExpress, EShipper.UnitedPackage }, QueryOrders().Select(o => o.ShipVia));
    }

    [Fact]
    public void StartShowsWhyTheOrdersCannotBeHad() {
      string empty = Path.GetTempFileName();
      // An empty seed gives an empty feed, and the page is expected to show the LINQ message that
      // follows from it.
      File.WriteAllText(empty, "<Orders />");
      this.StartService(empty);
      RunApp(() => this.output.ToString().Contains("Error:"));
      Assert.Contains("Error:Sequence contains no elements", this.output.ToString());

      this.service.Stop();
      // Clearing first lets StartsWith see only this run; with the service stopped, nothing
      // listens on the port and the connection is refused.
      this.output.GetStringBuilder().Clear();
      RunApp(() => this.output.ToString().Contains("Error:"));
      Assert.StartsWith("Error:Connection refused", this.output.ToString());
    }

    [Fact]
    public void UnhandledErrorIsReportedToThePage() {
      // Queued before Run, so it runs right after Startup and its exception goes through the
      // UnhandledException route.
      Deployment.Current.Dispatcher.BeginInvoke(() => {
        throw new PageException();
      });
      // The page's own query, with no service running, ends in its message box.
      RunApp(() => this.page.ToString().Length > 0 && this.output.ToString().Contains("Error:"));
      // Traced on PageException: the double quotes become single quotes, each CR LF becomes the
      // two characters \n, the backslash is doubled, and the lone LF before "end" becomes a space.
      Assert.Equal(@"throw new Error(""Unhandled Error in Silverlight Application Bad 'quote'\nline\\two end\n   at Page.Load()"");" + Environment.NewLine,
        this.page.ToString());
    }

    [Fact]
    public void AddToOrdersSavesTheNewOrder() {
      this.StartService("Orders.xml");
      NorthwindEntities entities = new NorthwindEntities(Root);
      Orders order = Orders.CreateOrders(11078);
      order.CustomerID = "RATTC";
      order.OrderDate = new DateTime(1998, 5, 6);
      order.ShipVia = EShipper.UnitedPackage;
      order.Freight = 8.53m;
      entities.AddToOrders(order);
      entities.EndSaveChanges(entities.BeginSaveChanges(null, null));

      Orders saved = QueryOrders().Single(o => o.OrderID == 11078);
      Assert.Equal(("RATTC", new DateTime(1998, 5, 6), EShipper.UnitedPackage, 8.53m, null),
        (saved.CustomerID, saved.OrderDate, saved.ShipVia, saved.Freight, saved.ShipCity));
      // The context tracks the order under the edit link that the service gave.
      Assert.Same(order, entities.Orders.EndExecute(entities.Orders.BeginExecute(null, null)).Single(o => o.OrderID == 11078));
      Assert.Throws<InvalidOperationException>(() => entities.ChangeState(new Orders(), EntityStates.Modified));

      // The service refuses a key that is taken, and the save fails with its reason.
      NorthwindEntities again = new NorthwindEntities(Root);
      // A new context, so the order is sent as Added again and the service refuses the key 11078,
      // which is now taken.
      again.AddToOrders(Orders.CreateOrders(11078));
      Exception refused = Assert.Throws<InvalidOperationException>(() => again.EndSaveChanges(again.BeginSaveChanges(null, null)));
      Assert.Contains("400 OrderID is missing or taken", refused.Message);
    }

    // Runs App as example/ does until done holds, ten seconds at most, then closes the page.
    private static void RunApp(Func<bool> done) {
      App app = new App();
      Task run = Task.Run(app.Run);
      for (int i = 0; i < 100 && !done(); i++) {
        Thread.Sleep(100);
      }
      // Close queues its step behind the calls already queued, so Wait returns once they have run.
      app.Close();
      run.Wait();
    }

    private static List<Orders> QueryOrders() {
      DataServiceQuery<Orders> query = new NorthwindEntities(Root).Orders;
      return query.EndExecute(query.BeginExecute(null, null)).ToList();
    }

    private void StartService(string seedPath) {
      this.service = new NorthwindDataService(Path.Combine(AppContext.BaseDirectory, seedPath));
      this.service.Start();
    }

    private class PageException : Exception {
      /// <summary>
      /// Holds quotes, a CR LF, a backslash and a lone LF, so that the escaping can be checked.
      /// </summary>
      public PageException() : base("Bad \"quote\"\r\nline\\two\nend") {
      }

      /// <summary>
      /// A fixed trace, so the expected script does not depend on where the exception is thrown.
      /// </summary>
      public override string StackTrace {
        get { return "\r\n   at Page.Load()"; }
      }
    }
  }
}
