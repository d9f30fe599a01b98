/*
 * Wires message handlers at startup: Init finds every public concrete type in the running assembly
 * that implements MsgHandler, creates one instance of each and registers it with MsgM under the
 * message id looked up from its upper-cased name.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace Logic
{
    public static class RegisterCmds
    {
        public static void Init()
        {
            Assembly ass = Assembly.GetExecutingAssembly();
            var handlers = ass.GetImplementedObjectsByInterface<MsgHandler>(typeof(MsgHandler));

            foreach (MsgHandler item in handlers)
            {
                // An id of 0 means no message of that name is defined, so the handler is only
                // logged, not registered.
                if (MsgM.MsgID(item.GetName().ToUpper()) == 0)
                {
                    UnityEngine.Debug.LogWarning(string.Format("处理器{0}没有定义相关的消息", item.GetName().ToUpper()));
                }
                else
                    MsgM.RegisterAgent(MsgM.MsgID(item.GetName().ToUpper()), item);
            }
        }

        public static IEnumerable<TBaseInterface> GetImplementedObjectsByInterface<TBaseInterface>(this Assembly assembly, Type targetType) where TBaseInterface : class
        {
            var targetTypes = assembly.GetExportedTypes();
            List<TBaseInterface> types = new List<TBaseInterface>();
            for (int j = 0; j < targetTypes.Length; j++)
            {
                Type type = targetTypes[j];

                if (type.IsAbstract)
                    continue;

                if (!targetType.IsAssignableFrom(type))
                    continue;

                // Each matching type needs a public parameterless constructor, or CreateInstance
                // throws and stops the whole scan.
                types.Add((TBaseInterface)Activator.CreateInstance(type));
            }
            return types;
        }
    }

}
