/*
 * Loads the Orders set when the page is built, flips the first order's shipper and saves it back,
 * with each step asynchronous. The query, and then the context, is passed as async state so each
 * callback can end its own call.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Data.Services.Client;
using System.Linq;
using WcfDataServiceSample.SL.Model;

namespace WcfDataServiceSample.SL {
  public partial class MainPage : UserControl {
    public MainPage() {
      NorthwindEntities context = new NorthwindEntities(new Uri("http://localhost:15350/NorthwindDataService.svc"));
      DataServiceQuery<Orders> query = context.Orders;
      query.BeginExecute((result) => {
        try {
          DataServiceQuery<Orders> asyncQuery = result.AsyncState as DataServiceQuery<Orders>;
          // First throws on an empty result; the catch below shows that as an error message.
          Orders order = asyncQuery.EndExecute(result).First();

          // FederalShipping becomes SpeedyExpress, while SpeedyExpress or UnitedPackage becomes
          // FederalShipping.
          if (order.ShipVia == EShipper.FederalShipping) {
            order.ShipVia = EShipper.SpeedyExpress;
          } else {
            order.ShipVia = EShipper.FederalShipping;
          }

          context.ChangeState(order, EntityStates.Modified);
          TestSave(context);
        } catch (System.Exception e) {
          MessageBox.Show("Error:" + e.Message);
        }
      }, query);

      InitializeComponent();
    }

    public void TestSave(NorthwindEntities context) {
      context.BeginSaveChanges((result) => {
        try {
          NorthwindEntities asyncContext = result.AsyncState as NorthwindEntities;
          asyncContext.EndSaveChanges(result);
        } catch (System.Exception e) {
          MessageBox.Show("Error:" + e.Message);
        }

      }, context);
    }
  }
}
