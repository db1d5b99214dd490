// Stand-in for RhinoCommon's Rhino.Commands: commands register themselves so RhinoApp.RunScript can run them.
using System;
using System.Collections.Generic;

namespace Rhino.Commands
{
	public enum Result
	{
		Success,
		Cancel,
	}

	/// <summary>
	/// Only Interactive here; RhinoCommon also has Scripted.
	/// </summary>
	public enum RunMode
	{
		Interactive,
	}

	public abstract class Command
	{
		internal static readonly Dictionary<string, Command> Registered = new Dictionary<string, Command>(StringComparer.OrdinalIgnoreCase);

		protected Command()
		{
			Registered[EnglishName] = this;
		}

		public abstract string EnglishName { get; }

		protected abstract Result RunCommand(RhinoDoc doc, RunMode mode);

		internal Result Run(RhinoDoc doc) => RunCommand(doc, RunMode.Interactive);
	}
}
