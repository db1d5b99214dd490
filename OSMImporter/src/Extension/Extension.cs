/*
 * Extends Rhino types with a layer lookup that creates any missing levels of a nested layer path,
 * and a split of curves by whether they lie inside a closed boundary.
 */
using JALRINIX.OSM.Model;
using Rhino.DocObjects;
using Rhino.DocObjects.Tables;
using Rhino.Geometry;
using System;
using System.Collections.Generic;
using System.Linq;

namespace OSMImporter.Extension
{
	public static class Extension
	{
		public static Layer FindByFullPath(this LayerTable layerTable, string layerPath)
		{
			var layerIndexPath = new List<int>();
			var layerNameList = System.Text.RegularExpressions.Regex.Split(layerPath, Layer.PathSeparator).ToList();

			// Walks the path one level at a time. For example, with "Roads::Main", "Roads" is
			// found at index 3 and recorded. "Roads::Main" is missing, so a layer "Main" is added
			// with layer 3 as its parent. The last recorded index is the deepest layer.
			for (int i = 0, length = layerNameList.Count; i < length; i++)
			{
				var layerSubPath = string.Join(Layer.PathSeparator, layerNameList.GetRange(0, i + 1));
				var layerIndex = layerTable.FindByFullPath(layerSubPath, -1);
				if (layerIndex == -1)
				{
					//レイヤーが見つからなかった場合
					//レイヤーの作成
					var layer = new Layer()
					{
						Name = layerNameList[i],
					};

					if (layerIndexPath.Count == 0)
					{
						//パスがないなら単純に作成して終了
						layerIndexPath.Add(layerTable.Add(layer));
					}
					else
					{
						//左にパスがあれば、ChildrenLayerに追加
						layer.ParentLayerId = layerTable.FindIndex(layerIndexPath.Last()).Id;
						layerIndex = layerTable.Add(layer);
						layerIndexPath.Add(layerIndex);
					}
				}
				else
				{
					layerIndexPath.Add(layerIndex);
				}
			}
			return layerTable.FindIndex(layerIndexPath.Last());
		}
		/// <summary>
		/// 与えられたカーブをBOUNDARYの内側と外側で分割する関数
		/// </summary>
		/// <param name="boundary">分割の基準になる閉じたカーブ</param>
		/// <param name="curveList">分割対象のカーブ</param>
		/// <param name="plane">基準になる平面</param>
		/// <param name="tolerance">交差判定の誤差</param>
		/// <returns>boundaryの外側に存在するcurveListと、boundaryの内側に存在するcurveList</returns>
		public static (List<Curve> OutArea, List<Curve> InArea) Solve(this Curve boundary, List<Curve> curveList, Plane plane, double tolerance)
		{
			if (!boundary.IsClosed)
			{
				throw new ArgumentException("Boundary is not closed");
			}

			var innerCurveList = new List<Curve>();
			var outerCurveList = new List<Curve>();
			//boundaryで囲まれた領域の内側にあるかどうかで分割
			for (int i = 0; i < curveList.Count; i++)
			{
				Curve curve = curveList[i];
				// Reparameterizes the caller's curve in place so that 0.5 below is the parameter
				// midpoint, which is not always the midpoint by length.
				curve.Domain = new Interval(0, 1);
				var containment = boundary.Contains(curve.PointAt(0.5), plane, tolerance);
				// Only the midpoint is tested, so a curve crossing the boundary is classed by that
				// one point; midpoints lying on the boundary or outside it go to the outer list.
				if (containment == PointContainment.Inside)
				{
					innerCurveList.Add(curve);
				}
				else
				{
					outerCurveList.Add(curve);
				}
			}
			return (outerCurveList, innerCurveList);
		}
	}
}
