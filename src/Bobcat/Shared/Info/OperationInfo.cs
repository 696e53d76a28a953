/*
 * Holds what every operation log entry carries: the name of the operation's assembly, the
 * operation's type name, a message and a creation timestamp. OperationInfo adds nothing to the
 * base.
 */
using System;
using System.Reflection;
using Bobcat.Shared.Operations;

namespace Bobcat.Shared.Info {
    public class OperationInfo : OperationInfoBase {
        public OperationInfo(Operation operation)
            : base(operation) {}
    }

    public abstract class OperationInfoBase {
        private readonly string _componentName;
        private readonly string _name;
        /// <summary>
        /// Local time, captured when the info object is built rather than when it is logged.
        /// </summary>
        private readonly DateTime _timestamp = DateTime.Now;

        public OperationInfoBase(Operation operation) {
            // Uses the runtime type of the operation, so subclasses report their own assembly and
            // their short type name without the namespace.
            _componentName = _GetName(operation.GetType().Assembly);
            _name = _GetName(operation.GetType());
        }

        public virtual string ComponentName {
            get { return _componentName; }
        }

        public virtual string Name {
            get { return _name; }
        }

        /// <summary>
        /// Virtual so that ExceptionOperationInfo can add the exception text on read.
        /// </summary>
        public virtual string Message { get; set; }
        public DateTime Timestamp {
            get { return _timestamp; }
        }

        private static string _GetName(Assembly assembly) {
            if (assembly == null) {
                return _unknownName;
            }

            return _GetName(assembly.GetName());
        }

        private static string _GetName(AssemblyName assemblyName) {
            if (assemblyName == null) {
                return _unknownName;
            }

            return assemblyName.Name;
        }

        private static string _GetName(Type type) {
            if (type == null) {
                return _unknownName; 
            }

            return type.Name;
        }

        private static readonly string _unknownName = "Unknown";
    }
}
