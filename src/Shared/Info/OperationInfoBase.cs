/*
 * Base for operation records. It names the component by the simple name of the assembly that
 * defines the operation's runtime type, names the operation by that type's name, and stamps the
 * local time when the record is created. Message is a plain settable value that subclasses may
 * override.
 */
using System;
using System.Reflection;
using Bobcat.Shared.Operations;

namespace Bobcat.Shared.Info
{
    public abstract class OperationInfoBase
    {
        private static readonly string _unknownName = "Unknown";

        /// <summary>
        /// The runtime type is used, so a subclass reports its own name and assembly; a null
        /// operation throws here.
        /// </summary>
        public OperationInfoBase(Operation operation)
        {
            _componentName = _GetName(operation.GetType().Assembly);
            _name = _GetName(operation.GetType());
        }

        public virtual string ComponentName { get { return _componentName; } }

        public virtual string Name { get { return _name; } }
        
        public virtual string Message { get; set; }

        public DateTime Timestamp { get { return _timestamp; } }
        
        private static string _GetName(Assembly assembly)
        {
            if (assembly == null)
            {
                return _unknownName;
            }

            return _GetName(assembly.GetName());
        }
        
        private static string _GetName(AssemblyName assemblyName)
        {
            if (assemblyName == null)
            {
                return _unknownName;
            }

            return assemblyName.Name;
        }

        private static string _GetName(Type type)
        {
            if (type == null)
            {
                return _unknownName;
            }

            return type.Name;
        }
        
        private readonly string _componentName;
        private readonly string _name;
        /// <summary>
        /// Set once, when the record is created, not when it is logged.
        /// </summary>
        private readonly DateTime _timestamp = DateTime.Now;
    }
}
