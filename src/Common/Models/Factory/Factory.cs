/*
 * Maps type strings to registered concrete types and creates an instance by passing the raw data
 * to a one-argument constructor. Build reads the type from a string-keyed dictionary, and null
 * data builds whatever is registered as "default".
 */
using System;
using System.Collections.Generic;

namespace Common.Models.Factory
{
	public class Factory<TBase> where TBase : class
	{		
		protected Dictionary<string, Type> registeredTypes;

		public Factory()
		{
			registeredTypes = new Dictionary<string, Type>();
		}

		public void Register<T>(string type, Type instance) where T : TBase
		{
			// Registering the same type string twice throws, because Dictionary.Add rejects
			// duplicate keys.
			registeredTypes.Add (type, instance);
		}

		public void Register<T>(string type) where T : TBase
		{
			registeredTypes.Add (type, typeof(T));
		}

		public TBase Make(string type, object data) {
			// An unregistered type string throws KeyNotFoundException, and an instance not
			// assignable to TBase comes back as null.
			return Activator.CreateInstance (registeredTypes [type], data) as TBase;
		}

        public TBase Build(object data)
        {
            if (data == null)
            {
                return Make("default", new Dictionary<string, object> { { "type", "default" } });
            }
			// The data names its type under "type", as the default data above does.
			string type = (string)((IDictionary<string, object>)data)["type"];
			return Make(type, data);
		}
	}
}
