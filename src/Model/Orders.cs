/*
 * Defines the client-side order entity and the shipper enumeration its ShipVia property uses. Each
 * property setter stores its backing field and then raises PropertyChanged with that property's
 * name, so bound views see every assignment, even one that stores the same value again.
 * CreateOrders builds an instance with only the key set, and every other field keeps its default:
 * null for the nullable and string members. ShipVia holds an EShipper value rather than a plain
 * integer.
 */
namespace WcfDataServiceSample.SL.Model
{
    using System;
    using System.Data.Services.Common;
    
    /// <summary>
    /// There are no comments for Orders in the schema.
    /// </summary>
    public partial class Orders : System.ComponentModel.INotifyPropertyChanged
    {
        /// <summary>
        /// Create a new Orders object.
        /// </summary>
        /// <param name="orderID">Initial value of OrderID.</param>
        public static Orders CreateOrders(int orderID)
        {
            // Only the key is set, so ShipVia stays 0, which no EShipper member names, until it is
            // assigned.
            return new Orders() {
                OrderID = orderID,
            };
        }
        /// <summary>
        /// Entity key named by the DataServiceKey attribute on this partial class; unlike the other
        /// value properties it is not nullable, so it defaults to 0.
        /// </summary>
        public int OrderID
        {
            get
            {
                return this._OrderID;
            }
            set
            {
                // The field is written before the event fires, so a handler that reads OrderID
                // sees the new value; every setter below keeps this order.
                this._OrderID = value;
                this.OnPropertyChanged("OrderID");
            }
        }
        public string CustomerID
        {
            get
            {
                return this._CustomerID;
            }
            set
            {
                this._CustomerID = value;
                this.OnPropertyChanged("CustomerID");
            }
        }
        /// <summary>
        /// Nullable, so an order with no employee keeps null rather than being confused with an
        /// employee numbered 0.
        /// </summary>
        public Nullable<int> EmployeeID
        {
            get
            {
                return this._EmployeeID;
            }
            set
            {
                this._EmployeeID = value;
                this.OnPropertyChanged("EmployeeID");
            }
        }
        /// <summary>
        /// All three dates are nullable; null means the date is absent, not a default date.
        /// </summary>
        public Nullable<System.DateTime> OrderDate
        {
            get
            {
                return this._OrderDate;
            }
            set
            {
                this._OrderDate = value;
                this.OnPropertyChanged("OrderDate");
            }
        }
        public Nullable<System.DateTime> RequiredDate
        {
            get
            {
                return this._RequiredDate;
            }
            set
            {
                this._RequiredDate = value;
                this.OnPropertyChanged("RequiredDate");
            }
        }
        public Nullable<System.DateTime> ShippedDate
        {
            get
            {
                return this._ShippedDate;
            }
            set
            {
                this._ShippedDate = value;
                this.OnPropertyChanged("ShippedDate");
            }
        }
        /// <summary>
        /// Typed as EShipper, so a stored 3 reads as FederalShipping; values outside 1 to 3 still
        /// fit, because a C# enum does not restrict its underlying integer.
        /// </summary>
        public EShipper ShipVia
        {
            get
            {
                return this._ShipVia;
            }
            set
            {
                this._ShipVia = value;
                this.OnPropertyChanged("ShipVia");
            }
        }
        private EShipper _ShipVia;
        /// <summary>
        /// Nullable decimal, so a missing freight stays distinct from a freight of zero.
        /// </summary>
        public Nullable<decimal> Freight
        {
            get
            {
                return this._Freight;
            }
            set
            {
                this._Freight = value;
                this.OnPropertyChanged("Freight");
            }
        }
        /// <summary>
        /// The string properties accept null, and no setter checks length or content.
        /// </summary>
        public string ShipName
        {
            get
            {
                return this._ShipName;
            }
            set
            {
                this._ShipName = value;
                this.OnPropertyChanged("ShipName");
            }
        }
        public string ShipAddress
        {
            get
            {
                return this._ShipAddress;
            }
            set
            {
                this._ShipAddress = value;
                this.OnPropertyChanged("ShipAddress");
            }
        }
        public string ShipCity
        {
            get
            {
                return this._ShipCity;
            }
            set
            {
                this._ShipCity = value;
                this.OnPropertyChanged("ShipCity");
            }
        }
        public string ShipRegion
        {
            get
            {
                return this._ShipRegion;
            }
            set
            {
                this._ShipRegion = value;
                this.OnPropertyChanged("ShipRegion");
            }
        }
        public string ShipPostalCode
        {
            get
            {
                return this._ShipPostalCode;
            }
            set
            {
                this._ShipPostalCode = value;
                this.OnPropertyChanged("ShipPostalCode");
            }
        }
        public string ShipCountry
        {
            get
            {
                return this._ShipCountry;
            }
            set
            {
                this._ShipCountry = value;
                this.OnPropertyChanged("ShipCountry");
            }
        }
        /// <summary>
        /// Backing fields, each written only through its property setter in this class.
        /// </summary>
        private int _OrderID;
        private string _CustomerID;
        private System.Nullable<int> _EmployeeID;
        private System.Nullable<System.DateTime> _OrderDate;
        private System.Nullable<System.DateTime> _RequiredDate;
        private System.Nullable<System.DateTime> _ShippedDate;
        private System.Nullable<decimal> _Freight;
        private string _ShipName;
        private string _ShipAddress;
        private string _ShipCity;
        private string _ShipRegion;
        private string _ShipPostalCode;
        private string _ShipCountry;
        /// <summary>
        /// Stays null until a handler subscribes.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raises PropertyChanged with the given name and does nothing when no handler is attached;
        /// it is virtual so a subclass can add work on every change.
        /// </summary>
        protected virtual void OnPropertyChanged(string property)
        {
            // Without this check, a setter called with no subscribers would throw
            // NullReferenceException.
            if ((this.PropertyChanged != null))
            {
                // The sender is this order, and the args carry only the property name, not the old
                // or new value.
                this.PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(property));
            }
        }
    }
    
    /// <summary>
    /// There are no comments for WcfDataServiceSample.SL.Model.EShipper in the schema.
    /// </summary>
    public enum EShipper {
        
        /// <summary>
        /// There are no comments for SpeedyExpress in the schema.
        /// </summary>
        SpeedyExpress = 1,
        
        /// <summary>
        /// There are no comments for UnitedPackage in the schema.
        /// </summary>
        UnitedPackage = 2,
        
        /// <summary>
        /// There are no comments for FederalShipping in the schema.
        /// </summary>
        FederalShipping = 3,
    }
}
