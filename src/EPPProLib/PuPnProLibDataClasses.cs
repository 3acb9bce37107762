/*
 * Maps a SQL Server database through LINQ to SQL. It defines a DataContext for the PuPnProLibData
 * database and an entity class for the table dbo.PuPnProLibDataTable. Each row is keyed by the
 * pair FileName and PathName and carries an optional mark, an optional part name and two optional
 * counts. Each entity setter raises PropertyChanging before storing a new value and
 * PropertyChanged after it. This is how the DataContext learns that a loaded row was modified and
 * must be updated on SubmitChanges.
 */
#pragma warning disable 1591

namespace EPPProLib
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;

	[global::System.Data.Linq.Mapping.DatabaseAttribute(Name="PuPnProLibData")]
	public partial class PuPnProLibDataClassesDataContext : System.Data.Linq.DataContext
	{
		
		/// <summary>
		/// A single attribute-based mapping, built once and shared by every context created through
		/// the constructors that take no mapping source of their own.
		/// </summary>
		private static System.Data.Linq.Mapping.MappingSource mappingSource = new AttributeMappingSource();

		/// <summary>
		/// A partial hook; while it has no implementation, the calls in each constructor compile
		/// away.
		/// </summary>
		partial void OnCreated();
		
    /// <summary>
    /// Takes its connection string from the application settings.
    /// </summary>
    public PuPnProLibDataClassesDataContext() : 
				base(global::EPPProLib.Properties.Settings.Default.PuPnProLibDataConnectionString, mappingSource)
		{
			OnCreated();
		}
		
		public PuPnProLibDataClassesDataContext(string connection) : 
				base(connection, mappingSource)
		{
			OnCreated();
		}
		
		public PuPnProLibDataClassesDataContext(System.Data.IDbConnection connection) : 
				base(connection, mappingSource)
		{
			OnCreated();
		}
		
		public PuPnProLibDataClassesDataContext(string connection, System.Data.Linq.Mapping.MappingSource mappingSource) : 
				base(connection, mappingSource)
		{
			OnCreated();
		}
		
		public PuPnProLibDataClassesDataContext(System.Data.IDbConnection connection, System.Data.Linq.Mapping.MappingSource mappingSource) : 
				base(connection, mappingSource)
		{
			OnCreated();
		}

        public System.Data.Linq.Table<PuPnProLibDataTable> PuPnProLibDataTable
		{
			get
			{
				// Each read calls GetTable, which returns the context's table object for queries,
				// inserts and deletes of this entity.
				return this.GetTable<PuPnProLibDataTable>();
			}
		}

	}
    [global::System.Data.Linq.Mapping.TableAttribute(Name = "dbo.PuPnProLibDataTable")]
    public partial class PuPnProLibDataTable : INotifyPropertyChanging, INotifyPropertyChanged
    {
        /// <summary>
        /// One shared instance with an empty property name is reused for every PropertyChanging
        /// event, so setters allocate no arguments object for it.
        /// </summary>
        private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);

        private string _FileName;

        private string _PathName;

        private string _Mark;

        private string _PartName;

        /// <summary>
        /// Backs ExistCount. The column has no explicit Name, so LINQ to SQL maps it by the
        /// property name ExistCount, not by this field's name.
        /// </summary>
        private System.Nullable<int> _Count;

        private System.Nullable<int> _InputCount;

        /// <summary>
        /// Per-property partial hooks called around each change; any that stay unimplemented
        /// compile away.
        /// </summary>
        partial void OnCreated();
        partial void OnFileNameChanging(string value);
        partial void OnFileNameChanged();
        partial void OnPathNameChanging(string value);
        partial void OnPathNameChanged();
        partial void OnMarkChanging(string value);
        partial void OnMarkChanged();
        partial void OnPartNameChanging(string value);
        partial void OnPartNameChanged();
        partial void OnExistCountChanging(System.Nullable<int> value);
        partial void OnExistCountChanged();
        partial void OnInputCountChanging(System.Nullable<int> value);
        partial void OnInputCountChanged();

        public PuPnProLibDataTable()
        {
            OnCreated();
        }

        /// <summary>
        /// FileName and PathName together form the composite primary key, and both are required
        /// (NOT NULL).
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_FileName", DbType="NVarChar(100) NOT NULL", CanBeNull=false, IsPrimaryKey=true)]
        public string FileName
        {
            get
            {
                return this._FileName;
            }
            set
            {
                // Assigning an equal value raises no events and leaves change tracking untouched;
                // strings here are compared by value.
                if ((this._FileName != value))
                {
                    this.OnFileNameChanging(value);
                    // Must fire before the field is assigned, so the tracker can record the row's
                    // original state.
                    this.SendPropertyChanging();
                    this._FileName = value;
                    this.SendPropertyChanged("FileName");
                    this.OnFileNameChanged();
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PathName", DbType="NVarChar(350) NOT NULL", CanBeNull=false, IsPrimaryKey=true)]
        public string PathName
        {
            get
            {
                return this._PathName;
            }
            set
            {
                if ((this._PathName != value))
                {
                    this.OnPathNameChanging(value);
                    this.SendPropertyChanging();
                    this._PathName = value;
                    this.SendPropertyChanged("PathName");
                    this.OnPathNameChanged();
                }
            }
        }

        /// <summary>
        /// An optional column of up to 80 characters that may be null.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Mark", DbType="NVarChar(80)")]
        public string Mark
        {
            get
            {
                return this._Mark;
            }
            set
            {
                if ((this._Mark != value))
                {
                    this.OnMarkChanging(value);
                    this.SendPropertyChanging();
                    this._Mark = value;
                    this.SendPropertyChanged("Mark");
                    this.OnMarkChanged();
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PartName", DbType="NVarChar(400)")]
        public string PartName
        {
            get
            {
                return this._PartName;
            }
            set
            {
                if ((this._PartName != value))
                {
                    this.OnPartNameChanging(value);
                    this.SendPropertyChanging();
                    this._PartName = value;
                    this.SendPropertyChanged("PartName");
                    this.OnPartNameChanged();
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Count", DbType="Int")]
        public System.Nullable<int> ExistCount
        {
            get
            {
                return this._Count;
            }
            set
            {
                // Nullable comparison: null equals null and differs from any number, so setting
                // null over 0 raises the events.
                if ((this._Count != value))
                {
                    this.OnExistCountChanging(value);
                    this.SendPropertyChanging();
                    this._Count = value;
                    this.SendPropertyChanged("ExistCount");
                    this.OnExistCountChanged();
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_InputCount", DbType="Int")]
        public System.Nullable<int> InputCount
        {
            get
            {
                return this._InputCount;
            }
            set
            {
                if ((this._InputCount != value))
                {
                    this.OnInputCountChanging(value);
                    this.SendPropertyChanging();
                    this._InputCount = value;
                    this.SendPropertyChanged("InputCount");
                    this.OnInputCountChanged();
                }
            }
        }

        public event PropertyChangingEventHandler PropertyChanging;

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void SendPropertyChanging()
        {
            // Raises the event only when there are subscribers; the arguments carry no property
            // name.
            if ((this.PropertyChanging != null))
            {
                this.PropertyChanging(this, emptyChangingEventArgs);
            }
        }

        protected virtual void SendPropertyChanged(String propertyName)
        {
            // Unlike SendPropertyChanging, this builds new arguments carrying the property's name.
            if ((this.PropertyChanged != null))
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
#pragma warning restore 1591
