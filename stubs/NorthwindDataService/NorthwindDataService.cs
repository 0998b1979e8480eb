// Small working replacement for NorthwindDataService.svc, the WCF Data Service that the page calls
// and that can't be had here: the Orders entity set of NorthwindModel over OData V3 Atom, held in
// memory from a seed file.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Xml.Linq;

public class NorthwindDataService {
  public const string Root = "http://localhost:15350/NorthwindDataService.svc/";
  private static readonly XNamespace Atom = "http://www.w3.org/2005/Atom";
  private static readonly XNamespace Data = "http://schemas.microsoft.com/ado/2007/08/dataservices";
  private static readonly XNamespace Metadata = "http://schemas.microsoft.com/ado/2007/08/dataservices/metadata";
  // Each property of NorthwindModel.Orders with its Edm type.
  private static readonly string[][] Properties = ("OrderID Int32 CustomerID String EmployeeID Int32 OrderDate DateTime RequiredDate DateTime "
    + "ShippedDate DateTime ShipVia Int32 Freight Decimal ShipName String ShipAddress String ShipCity String ShipRegion String "
    + "ShipPostalCode String ShipCountry String").Split(' ').Chunk(2).ToArray();
  private readonly SortedDictionary<int, XElement> orders = new SortedDictionary<int, XElement>();
  private readonly HttpListener listener = new HttpListener();
  private bool stopped;

  public NorthwindDataService(string seedPath) {
    foreach (XElement order in XElement.Load(seedPath).Elements()) {
      this.orders.Add((int)order.Attribute("OrderID"), order);
    }
    this.listener.Prefixes.Add(Root);
  }

  public static void Main(string[] args) {
    NorthwindDataService service = new NorthwindDataService(args.Length > 0 ? args[0] : Path.Combine(AppContext.BaseDirectory, "Orders.xml"));
    service.Start();
    Console.WriteLine("Serving " + Root + "Orders; Enter stops.");
    Console.ReadLine();
    service.Stop();
  }

  // Serves requests one at a time on a background thread until Stop.
  public void Start() {
    this.listener.Start();
    new Thread(() => {
      try {
        while (true) {
          this.Handle(this.listener.GetContext());
        }
      } catch (Exception) when (this.stopped) {
      }
    }) { IsBackground = true }.Start();
  }

  public void Stop() {
    this.stopped = true;
    this.listener.Close();
  }

  private void Handle(HttpListenerContext context) {
    HttpListenerRequest request = context.Request;
    HttpListenerResponse response = context.Response;
    // Only the path is matched, so query options such as $filter or $top are ignored, where a WCF
    // Data Service applies them.
    Match match = Regex.Match(request.Url.AbsolutePath, @"^/NorthwindDataService\.svc/Orders(\((\d+)\))?$");
    XElement answer = null;
    string error = null;
    XElement order;
    // Everything but reading or adding Orders and merging one order gets 404 here, including
    // $metadata, PUT and DELETE, which a WCF Data Service answers.
    switch (request.HttpMethod + (match.Groups[1].Success ? " Orders(key)" : match.Success ? " Orders" : "")) {
      case "GET Orders":
        answer = new XElement(Atom + "feed", new XElement(Atom + "id", Root + "Orders"), new XElement(Atom + "title", "Orders"),
          this.orders.Values.Select(Entry));
        break;
      case "POST Orders":
        order = new XElement("Order");
        Merge(order, XElement.Load(request.InputStream));
        int key;
        if (!int.TryParse((string)order.Attribute("OrderID"), out key) || !this.orders.TryAdd(key, order)) {
          response.StatusCode = 400;
          error = "OrderID is missing or taken";
        } else {
          response.StatusCode = 201;
          response.RedirectLocation = Root + "Orders(" + key + ")";
          answer = Entry(order);
        }
        break;
      case "MERGE Orders(key)":
        if (this.orders.TryGetValue(int.Parse(match.Groups[2].Value), out order)) {
          Merge(order, XElement.Load(request.InputStream));
          response.StatusCode = 204;
        } else {
          response.StatusCode = 404;
          error = "No order " + match.Groups[2].Value;
        }
        break;
      default:
        response.StatusCode = 404;
        error = "Not found";
        break;
    }
    Console.WriteLine(request.HttpMethod + " " + request.Url + " " + response.StatusCode);
    if (answer != null) {
      answer.Add(new XAttribute(XNamespace.Xml + "base", Root), new XAttribute(XNamespace.Xmlns + "d", Data), new XAttribute(XNamespace.Xmlns + "m", Metadata));
      response.ContentType = "application/atom+xml";
      answer.Save(response.OutputStream);
    } else if (error != null) {
      response.ContentType = "text/plain";
      byte[] body = Encoding.UTF8.GetBytes(error);
      response.OutputStream.Write(body, 0, body.Length);
    }
    response.Close();
  }

  // Overwrites the order's values with those that the entry holds; m:null removes one.
  private static void Merge(XElement order, XElement entry) {
    foreach (XElement property in entry.Descendants(Metadata + "properties").Elements()) {
      if (Properties.Any(p => p[0] == property.Name.LocalName)) {
        order.SetAttributeValue(property.Name.LocalName, (string)property.Attribute(Metadata + "null") == "true" ? null : property.Value);
      }
    }
  }

  private static XElement Entry(XElement order) {
    string editLink = "Orders(" + order.Attribute("OrderID").Value + ")";
    return new XElement(Atom + "entry", new XElement(Atom + "id", Root + editLink),
      new XElement(Atom + "category", new XAttribute("term", "NorthwindModel.Orders")),
      new XElement(Atom + "link", new XAttribute("rel", "edit"), new XAttribute("href", editLink)),
      new XElement(Atom + "content", new XAttribute("type", "application/xml"),
        new XElement(Metadata + "properties", Properties.Select(p => new XElement(Data + p[0], new XAttribute(Metadata + "type", "Edm." + p[1]),
          order.Attribute(p[0]) == null ? new XAttribute(Metadata + "null", "true") : order.Attribute(p[0]).Value)))));
  }
}
