namespace WcfDataServiceSample.SL.Model
{
    using System.Data.Services.Client;

    /// <summary>
    /// There are no comments for Orders in the schema.
    /// </summary>
    [global::System.Data.Services.Common.DataServiceKeyAttribute("OrderID")]
    [global::System.Data.Services.Common.EntitySetAttribute("Orders")]
    public partial class Orders
    {
    }
}
