// Small working replacement for the WCF Data Services client 5.x (Microsoft.Data.Services.Client,
// Microsoft.Data.Edm), which can't be had here: only what the model and the page call. It speaks
// OData V3 Atom over HTTP.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using System.Xml;
using System.Xml.Linq;
using Microsoft.Data.Edm;
using System.Data.Services.Common;

namespace System.Data.Services.Common {
  public enum DataServiceProtocolVersion {
    V1,
    V2,
    V3,
  }

  [AttributeUsage(AttributeTargets.Class)]
  public sealed class DataServiceKeyAttribute : Attribute {
    /// <summary>
    /// The key name is dropped here; the library's attribute keeps it in KeyNames.
    /// </summary>
    public DataServiceKeyAttribute(string keyName) {
    }
  }

  [AttributeUsage(AttributeTargets.Class)]
  public sealed class EntitySetAttribute : Attribute {
    /// <summary>
    /// The set name is dropped here; the library's attribute keeps it in EntitySet.
    /// </summary>
    public EntitySetAttribute(string entitySet) {
    }
  }
}

namespace Microsoft.Data.Edm {
  public interface IEdmModel {
  }
}

namespace Microsoft.Data.Edm.Csdl {
  public static class EdmxReader {
    // Reads the document, which throws when it is not well formed; the client needs no more of it.
    public static IEdmModel Parse(XmlReader reader) {
      XElement.Load(reader);
      // Always an empty model, whereas the library builds the model's types and sets from the
      // CSDL.
      return new EdmxModel();
    }

    private sealed class EdmxModel : IEdmModel {
    }
  }
}

namespace System.Data.Services.Client {
  /// <summary>
  /// Detached and Deleted, which the library also has, are left out.
  /// </summary>
  public enum EntityStates {
    Unchanged = 2,
    Added = 4,
    Modified = 16,
  }

  public sealed class DataServiceResponse {
  }

  public sealed class DataServiceClientFormat {
    public Func<IEdmModel> LoadServiceModel { get; set; }
  }

  public class DataServiceQuery<TElement> {
    private readonly DataServiceContext context;
    private readonly string entitySetName;

    internal DataServiceQuery(DataServiceContext context, string entitySetName) {
      this.context = context;
      this.entitySetName = entitySetName;
    }

    public IAsyncResult BeginExecute(AsyncCallback callback, object state) {
      return DataServiceContext.Begin<IEnumerable<TElement>>(() => this.context.Execute<TElement>(this.entitySetName), callback, state);
    }

    public IEnumerable<TElement> EndExecute(IAsyncResult asyncResult) {
      return DataServiceContext.End<IEnumerable<TElement>>(asyncResult);
    }
  }

  public class DataServiceContext {
    private static readonly HttpClient Http = new HttpClient();
    private static readonly XNamespace Atom = "http://www.w3.org/2005/Atom";
    private static readonly XNamespace Data = "http://schemas.microsoft.com/ado/2007/08/dataservices";
    private static readonly XNamespace Metadata = "http://schemas.microsoft.com/ado/2007/08/dataservices/metadata";
    private readonly Uri baseUri;
    private readonly Dictionary<object, EntityDescriptor> entities = new Dictionary<object, EntityDescriptor>();

    /// <summary>
    /// The protocol version is ignored here; the library uses it as the highest version it will
    /// speak.
    /// </summary>
    public DataServiceContext(Uri serviceRoot, DataServiceProtocolVersion maxProtocolVersion) {
      this.baseUri = new Uri(serviceRoot.AbsoluteUri + "/");
      this.Format = new DataServiceClientFormat();
    }

    public Func<Type, string> ResolveName { get; set; }
    public Func<string, Type> ResolveType { get; set; }
    public DataServiceClientFormat Format { get; }

    public DataServiceQuery<T> CreateQuery<T>(string entitySetName) {
      return new DataServiceQuery<T>(this, entitySetName);
    }

    public void AddObject(string entitySetName, object entity) {
      // Adding an entity that is already tracked throws ArgumentException from the dictionary
      // here, where the library throws InvalidOperationException.
      this.entities.Add(entity, new EntityDescriptor { EntitySetName = entitySetName, State = EntityStates.Added });
    }

    public void ChangeState(object entity, EntityStates state) {
      EntityDescriptor descriptor;
      if (!this.entities.TryGetValue(entity, out descriptor)) {
        throw new InvalidOperationException("The context is not tracking the entity.");
      }
      descriptor.State = state;
    }

    public IAsyncResult BeginSaveChanges(AsyncCallback callback, object state) {
      return Begin(this.SaveChanges, callback, state);
    }

    public DataServiceResponse EndSaveChanges(IAsyncResult asyncResult) {
      return End<DataServiceResponse>(asyncResult);
    }

    // Maps a server type name to a client type by swapping the namespace prefix.
    protected Type DefaultResolveType(string typeName, string fullNamespace, string languageDependentNamespace) {
      if (typeName == null || !typeName.StartsWith(fullNamespace, StringComparison.Ordinal)) {
        return null;
      }
      return this.GetType().Assembly.GetType(languageDependentNamespace + typeName.Substring(fullNamespace.Length));
    }

    // Does the work on a background thread; the task is the IAsyncResult, with AsyncState = state.
    internal static IAsyncResult Begin<T>(Func<T> work, AsyncCallback callback, object state) {
      Task<T> task = Task.Factory.StartNew(_ => work(), state);
      task.ContinueWith(t => callback?.Invoke(t));
      return task;
    }

    internal static T End<T>(IAsyncResult asyncResult) {
      return ((Task<T>)asyncResult).GetAwaiter().GetResult();
    }

    internal IEnumerable<T> Execute<T>(string entitySetName) {
      XElement feed = XElement.Load(Send(HttpMethod.Get, new Uri(this.baseUri, entitySetName), null).Content.ReadAsStream());
      List<T> result = new List<T>();
      foreach (XElement entry in feed.Elements(Atom + "entry")) {
        Uri editLink = new Uri(this.baseUri, entry.Elements(Atom + "link").First(l => (string)l.Attribute("rel") == "edit").Attribute("href").Value);
        object entity = this.entities.FirstOrDefault(p => p.Value.EditLink == editLink).Key;
        if (entity == null) {
          Type type = this.ResolveType?.Invoke((string)entry.Element(Atom + "category")?.Attribute("term")) ?? typeof(T);
          entity = Activator.CreateInstance(type);
          foreach (XElement property in entry.Descendants(Metadata + "properties").Elements()) {
            PropertyInfo info = type.GetProperty(property.Name.LocalName);
            Type target = Nullable.GetUnderlyingType(info.PropertyType) ?? info.PropertyType;
            info.SetValue(entity, (string)property.Attribute(Metadata + "null") == "true" ? null
              : target.IsEnum ? Enum.ToObject(target, int.Parse(property.Value, CultureInfo.InvariantCulture))
              : Convert.ChangeType(property.Value, target, CultureInfo.InvariantCulture));
          }
          this.entities.Add(entity, new EntityDescriptor { EntitySetName = entitySetName, EditLink = editLink, State = EntityStates.Unchanged });
        }
        result.Add((T)entity);
      }
      return result;
    }

    // POSTs each added entity to its entity set and MERGEs each modified one to its edit link.
    private DataServiceResponse SaveChanges() {
      foreach (KeyValuePair<object, EntityDescriptor> pair in this.entities) {
        EntityDescriptor descriptor = pair.Value;
        if (descriptor.State == EntityStates.Added) {
          descriptor.EditLink = Send(HttpMethod.Post, new Uri(this.baseUri, descriptor.EntitySetName), this.Entry(pair.Key)).Headers.Location;
        } else if (descriptor.State == EntityStates.Modified) {
          Send(new HttpMethod("MERGE"), descriptor.EditLink, this.Entry(pair.Key));
        }
        descriptor.State = EntityStates.Unchanged;
      }
      return new DataServiceResponse();
    }

    private XElement Entry(object entity) {
      string term = this.ResolveName?.Invoke(entity.GetType());
      return new XElement(Atom + "entry",
        term == null ? null : new XElement(Atom + "category", new XAttribute("term", term)),
        new XElement(Atom + "content", new XAttribute("type", "application/xml"),
          new XElement(Metadata + "properties", entity.GetType().GetProperties().Select(p => {
            object value = p.GetValue(entity);
            return new XElement(Data + p.Name, value == null ? new XAttribute(Metadata + "null", "true") : value is Enum ? Convert.ToInt32(value) : value);
          }))));
    }

    private static HttpResponseMessage Send(HttpMethod method, Uri uri, XElement entry) {
      HttpRequestMessage request = new HttpRequestMessage(method, uri);
      if (entry != null) {
        request.Content = new StringContent(entry.ToString(), Encoding.UTF8, "application/atom+xml");
      }
      HttpResponseMessage response = Http.Send(request);
      if (!response.IsSuccessStatusCode) {
        throw new InvalidOperationException(method + " " + uri + ": " + (int)response.StatusCode + " " + response.Content.ReadAsStringAsync().Result);
      }
      return response;
    }

    private sealed class EntityDescriptor {
      public string EntitySetName { get; set; }
      public Uri EditLink { get; set; }
      public EntityStates State { get; set; }
    }
  }
}
