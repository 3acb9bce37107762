/*
 * Base class for models that raise PropertyChanged and report per-property validation messages
 * through IDataErrorInfo. A subclass calls UpdateErrors with a property name and its new value.
 * This runs the DataAnnotations attributes on that property and stores or clears its message in
 * _errors, which the string indexer reads back. Error is left for each subclass to define.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Runtime.InteropServices;

namespace EPPProLib
{
    [ComVisible(true)]
    public abstract class ModelBase : INotifyPropertyChanged, IDataErrorInfo
    {
        public event PropertyChangedEventHandler PropertyChanged;
        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged == null)
            {
                return;
            }
            PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        [ComVisible(true)]
        public abstract string Error { get; }

        [ComVisible(true)]
        public string this[string propertyName]
        {
            get
            {
                // A null result means the property currently has no recorded error.
                if(!_errors.ContainsKey(propertyName))
                {
                    return null;
                }
                return _errors[propertyName];
            }
        }

        [ComVisible(true)]
        protected readonly Dictionary<string, string> _errors = new Dictionary<string, string>();
        [ComVisible(true)]
        protected void UpdateErrors(string name, object value)
        {
            // Validator.ValidateProperty throws on the first failing attribute, so only one
            // message per property is kept, and success removes any earlier message. Any other
            // exception from the call is stored as the message too.
            try
            {
                var context = new ValidationContext(this, null, null);
                context.MemberName = name;
                Validator.ValidateProperty(value, context);
                _errors.Remove(name);
            }
            catch(Exception e)
            {
                _errors[name] = e.Message;
            }
        }
    }
}
