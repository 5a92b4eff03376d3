using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;

namespace drataVio.core.serverEvent
{
	/// <summary>
	/// Maps the short "$type" names in the server's answers to the classes of that name in one
	/// assembly; IServerEvent classes win when two classes share a name.
	/// </summary>
	public sealed class ServerEventBinder : SerializationBinder
	{
		public static readonly ServerEventBinder game = new ServerEventBinder(typeof(IServerEvent).Assembly);

		private readonly Dictionary<string, Type> _types = new Dictionary<string, Type>();

		public ServerEventBinder(Assembly assembly)
		{
			foreach (var type in assembly.GetTypes().Where(t => t.IsClass && !t.IsAbstract)
				.OrderBy(t => typeof(IServerEvent).IsAssignableFrom(t) ? 0 : 1))
			{
				if (!_types.ContainsKey(type.Name))
				{
					_types[type.Name] = type;
				}
			}
		}

		public override Type BindToType(string assemblyName, string typeName)
		{
			Type type;
			var name = typeName.Substring(typeName.LastIndexOfAny(new[] { '.', '+' }) + 1);
			if (!_types.TryGetValue(name, out type))
			{
				throw new SerializationException("unknown $type " + typeName);
			}
			return type;
		}
	}
}
