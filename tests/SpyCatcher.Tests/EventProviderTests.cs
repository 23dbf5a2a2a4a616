using System;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using Mideto.ProtectorSvc.Interop;
using Xunit;

namespace SpyCatcher.Tests
{
    /// <summary>
    /// The interop's event providers, through the engine's objects as the program subscribes to
    /// them.
    /// </summary>
    public class EventProviderTests
    {
        /// <summary>
        /// Removing a handler that was never added, or removing it again after the last handler
        /// went, changes nothing, for every event of every engine object.
        /// </summary>
        [Fact]
        public void RemovingAHandlerNotAddedChangesNothing()
        {
            Program p = Behind.Program;
            Type[] classes = { typeof(AppClassBehaviorMgrClass), typeof(AppClassExecuteMgrClass), typeof(ComponentStoreClass), typeof(DefaultBehaviorMgrClass), typeof(EngineClass), typeof(FingerprintDatabaseClass), typeof(KnownAppBehaviorMgrClass), typeof(KnownAppExecuteMgrClass), typeof(KnownAppStoreClass), typeof(ScanClass), typeof(VendorBehaviorMgrClass), typeof(VendorExecuteMgrClass), typeof(VendorStoreClass) };
            foreach (Type type in classes)
            {
                foreach (EventInfo e in type.GetEvents())
                {
                    ParameterExpression[] args = e.EventHandlerType.GetMethod("Invoke").GetParameters().Select(a => Expression.Parameter(a.ParameterType)).ToArray();
                    Delegate handler = Expression.Lambda(e.EventHandlerType, Expression.Empty(), args).Compile();
                    object engine = Activator.CreateInstance(type);
                    e.RemoveEventHandler(engine, handler);
                    e.AddEventHandler(engine, handler);
                    e.RemoveEventHandler(engine, handler);
                    e.RemoveEventHandler(engine, handler);
                }
            }
        }
    }
}
