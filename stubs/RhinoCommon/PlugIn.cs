// Stand-in for RhinoCommon's Rhino.PlugIns.PlugIn: loading a plug-in creates one instance of each of its commands.
using Rhino.Commands;
using System;
using System.Linq;
using System.Reflection;

namespace Rhino.PlugIns
{
	public abstract class PlugIn
	{
		protected PlugIn()
		{
			Type[] types;
			try
			{
				types = GetType().Assembly.GetTypes();
			}
			catch (ReflectionTypeLoadException e)
			{
				// Types that can't load here, such as the WPF dialog, are left out.
				types = e.Types.Where(type => type != null).ToArray();
			}
			foreach (var type in types.Where(type => typeof(Command).IsAssignableFrom(type) && !type.IsAbstract))
			{
				Activator.CreateInstance(type);
			}
		}
	}
}
