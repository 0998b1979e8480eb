// The start: does the plug-in's part for App, as its test page would. Enter or end of input closes
// the page.
using System;
using System.Threading.Tasks;
using WcfDataServiceSample.SL;

App app = new App();
_ = Task.Run(() => {
  Console.ReadLine();
  app.Close();
});
app.Run();
