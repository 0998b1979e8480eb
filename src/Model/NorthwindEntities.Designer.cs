namespace WcfDataServiceSample.SL.Model {
    using System;
    using System.Data.Services.Client;
    using System.Linq.Expressions;

    /// <summary>
    /// There are no comments for NorthwindEntities in the schema.
    /// </summary>
    public partial class NorthwindEntities : System.Data.Services.Client.DataServiceContext
    {
        /// <summary>
        /// Initialize a new NorthwindEntities object.
        /// </summary>
        public NorthwindEntities(global::System.Uri serviceRoot) : 
                base(serviceRoot, global::System.Data.Services.Common.DataServiceProtocolVersion.V3)
        {
            this.ResolveName = new global::System.Func<global::System.Type, string>(this.ResolveNameFromType);
            this.ResolveType = new global::System.Func<string, global::System.Type>(this.ResolveTypeFromName);
            this.OnContextCreated();
            this.Format.LoadServiceModel = GeneratedEdmModel.GetInstance;
        }
        partial void OnContextCreated();
        /// <summary>
        /// Since the namespace configured for this service reference
        /// in Visual Studio is different from the one indicated in the
        /// server schema, use type-mappers to map between the two.
        /// </summary>
        protected global::System.Type ResolveTypeFromName(string typeName)
        {
            global::System.Type resolvedType = this.DefaultResolveType(typeName, "NorthwindModel", "WcfDataServiceSample.Net.Model");
            if ((resolvedType != null))
            {
                return resolvedType;
            }
            return null;
        }
        /// <summary>
        /// Since the namespace configured for this service reference
        /// in Visual Studio is different from the one indicated in the
        /// server schema, use type-mappers to map between the two.
        /// </summary>
        protected string ResolveNameFromType(global::System.Type clientType)
        {
            if (clientType.Namespace.Equals("WcfDataServiceSample.Net.ServiceReference1", global::System.StringComparison.Ordinal))
            {
                return ("NorthwindModel." + clientType.Name);
            }
            return null;
        }
        /// <summary>
        /// There are no comments for Orders in the schema.
        /// </summary>
        public System.Data.Services.Client.DataServiceQuery<global::WcfDataServiceSample.SL.Model.Orders> Orders {
            get {
                if ((this._Orders == null)) {
                    this._Orders = base.CreateQuery<global::WcfDataServiceSample.SL.Model.Orders>("Orders");
                }
                return this._Orders;
            }
        }
        private System.Data.Services.Client.DataServiceQuery<global::WcfDataServiceSample.SL.Model.Orders> _Orders;
        /// <summary>
        /// There are no comments for Orders in the schema.
        /// </summary>
        public void AddToOrders(global::WcfDataServiceSample.SL.Model.Orders orders) {
            base.AddObject("Orders", orders);
        }
        /// <summary>Generated EDM model for the context.</summary>
        private abstract class GeneratedEdmModel
        {
            /// <summary>CSDL part 0 that represents information about the model.</summary>
            private const string ModelPart0 = "<edmx:Edmx Version=\"1.0\" xmlns:edmx=\"http://schemas.microsoft.com/ado/2007/06/edmx" +
                "\"><edmx:DataServices m:DataServiceVersion=\"1.0\" m:MaxDataServiceVersion=\"3.0\" x" +
                "mlns:m=\"http://schemas.microsoft.com/ado/2007/08/dataservices/metadata\"><Schema" +
                " Namespace=\"NorthwindModel\" xmlns=\"http://schemas.microsoft.com/ado/2009/11/edm\"" +
                "><EntityType Name=\"Orders\"><Key><PropertyRef Name=\"OrderID\" /></Key><Property " +
                "Name=\"OrderID\" Type=\"Edm.Int32\" Nullable=\"false\" /><Property Name=\"CustomerID\"" +
                " Type=\"Edm.String\" /><Property Name=\"EmployeeID\" Type=\"Edm.Int32\" /><Property " +
                "Name=\"OrderDate\" Type=\"Edm.DateTime\" /><Property Name=\"RequiredDate\" Type=\"Edm" +
                ".DateTime\" /><Property Name=\"ShippedDate\" Type=\"Edm.DateTime\" /><Property " +
                "Name=\"ShipVia\" Type=\"Edm.Int32\" /><Property Name=\"Freight\" Type=\"Edm.Decimal\" " +
                "/><Property Name=\"ShipName\" Type=\"Edm.String\" /><Property Name=\"ShipAddres" +
                "s\" Type=\"Edm.String\" /><Property Name=\"ShipCity\" Type=\"Edm.String\" /><Propert" +
                "y Name=\"ShipRegion\" Type=\"Edm.String\" /><Property Name=\"ShipPostalCode\" Type=" +
                "\"Edm.String\" /><Property Name=\"ShipCountry\" Type=\"Edm.String\" /></EntityType>" +
                "</Schema><Schema Namespace=\"WcfDataServiceSample\" xmlns=\"http://schemas.microso" +
                "ft.com/ado/2009/11/edm\"><EntityContainer Name=\"NorthwindEntities\" m:IsDefaultEnti" +
                "tyContainer=\"true\"><EntitySet Name=\"Orders\" EntityType=\"NorthwindModel.Orders\" " +
                "/></EntityContainer></Schema></edmx:DataServices></edmx:Edmx>";
            
            private static Microsoft.Data.Edm.IEdmModel ParsedModel = LoadModelFromString();
            
            /// <summary>
            /// Get concatenated model text from the various parts.
            /// </summary>
            private static string GetConcatenatedEdmxString()
            {
                return ModelPart0;
            }
            
            public static Microsoft.Data.Edm.IEdmModel GetInstance()
            {
                return ParsedModel;
            }
            
            private static Microsoft.Data.Edm.IEdmModel LoadModelFromString()
            {
                string edmxToParse = GetConcatenatedEdmxString();
                // Create XmlReaders for the CSDL and discriminator value annotations (if any).
                global::System.Xml.XmlReader cSDLReader = CreateXmlReader(edmxToParse);
                try
                {
                    return Microsoft.Data.Edm.Csdl.EdmxReader.Parse(cSDLReader);
                }
                finally
                {
                    ((System.IDisposable)(cSDLReader)).Dispose();
                }
            }
            
            private static global::System.Xml.XmlReader CreateXmlReader(string edmxToParse)
            {
                return global::System.Xml.XmlReader.Create(new global::System.IO.StringReader(edmxToParse));
            }
        }
    }
}
