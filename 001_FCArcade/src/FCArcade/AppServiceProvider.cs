/*
 * Keeps a type-to-instance map so callers can register, look up and remove services by type
 * through IServiceProvider; AddService checks the instance against its key before storing it.
 */
using System;
using System.Collections.Generic;

namespace FCArcade
{
    /// <summary>
    /// Default implementation of IServiceProvider that
    /// manages available services.
    /// </summary>
    public class AppServiceProvider : IServiceProvider
    {
        private readonly Dictionary<Type, Object> services =
            new Dictionary<Type, object>();

        public void AddService(Type serviceType, object service)
        {
            if (serviceType == null)
                throw new ArgumentNullException("serviceType");

            if (service == null)
                throw new ArgumentNullException("service");

            // Accepts the key type itself, a base class or an interface the instance implements; a
            // mismatch throws before the map changes.
            if (!serviceType.IsAssignableFrom(service.GetType()))
                throw new ArgumentException("service does not match the specified serviceType");

            // Adding the same type twice makes Dictionary.Add throw ArgumentException.
            services.Add(serviceType, service);
        }

        public object GetService(Type serviceType)
        {
            if (serviceType == null)
                throw new ArgumentNullException("serviceType");

            // A type that was never added makes the indexer throw KeyNotFoundException.
            return services[serviceType];
        }

        public void RemoveService(Type serviceType)
        {
            if (serviceType == null)
                throw new ArgumentNullException("serviceType");

            // Removing a type that is not present does nothing.
            services.Remove(serviceType);
        }
    }
}
