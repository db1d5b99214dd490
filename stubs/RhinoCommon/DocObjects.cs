// Stand-in for RhinoCommon's layers: a flat table of layers, nested through ParentLayerId.
using System;
using System.Collections.Generic;

namespace Rhino.DocObjects
{
	public class Layer
	{
		public static string PathSeparator => "::";

		public string Name { get; set; }
		public Guid Id { get; internal set; }
		public Guid ParentLayerId { get; set; }
	}
}

namespace Rhino.DocObjects.Tables
{
	public class LayerTable
	{
		private readonly List<Layer> layers = new List<Layer>();

		/// <summary>Gives the layer a new Id and returns its index.</summary>
		public int Add(Layer layer)
		{
			layer.Id = Guid.NewGuid();
			layers.Add(layer);
			return layers.Count - 1;
		}

		public Layer FindIndex(int index) => index >= 0 && index < layers.Count ? layers[index] : null;

		/// <summary>The index of the layer whose names, from the top parent down, joined by "::", equal path.</summary>
		public int FindByFullPath(string path, int notFoundReturnValue)
		{
			var index = layers.FindIndex(layer => FullPath(layer) == path);
			return index == -1 ? notFoundReturnValue : index;
		}

		private string FullPath(Layer layer)
		{
			var parent = layers.Find(other => other.Id == layer.ParentLayerId);
			return parent == null ? layer.Name : FullPath(parent) + Layer.PathSeparator + layer.Name;
		}
	}
}
