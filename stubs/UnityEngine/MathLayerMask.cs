// Part of the stand-in for the Unity engine's math types: LayerMask.
using System;

namespace UnityEngine {

	/// <summary>
	/// A set of the 32 layers as a bit mask (bit n set = layer n included); converts implicitly to
	/// and from int. Layer names come from the static LayerNames table, which starts with Unity's
	/// built-in layers and can be changed to add a project's own.
	/// </summary>
	public struct LayerMask {

		int m_Mask;

		static string[] layerNames = DefaultLayerNames();

		static string[] DefaultLayerNames() {
			string[] names = new string[32];
			for (int i = 0; i < names.Length; i++)
				names[i] = "";
			names[0] = "Default";
			names[1] = "TransparentFX";
			names[2] = "Ignore Raycast";
			names[4] = "Water";
			names[5] = "UI";
			return names;
		}

		/// <summary>
		/// The name of each layer 0..31 ("" for an unnamed layer). Entries can be changed in place;
		/// setting the whole table copies up to 32 names and leaves the rest unnamed.
		/// </summary>
		public static string[] LayerNames {
			get { return layerNames; }
			set {
				string[] names = new string[32];
				for (int i = 0; i < names.Length; i++)
					names[i] = value != null && i < value.Length && value[i] != null ? value[i] : "";
				layerNames = names;
			}
		}

		public int value {
			get { return m_Mask; }
			set { m_Mask = value; }
		}

		public static implicit operator int(LayerMask mask) {
			return mask.m_Mask;
		}

		public static implicit operator LayerMask(int intVal) {
			LayerMask mask = new LayerMask();
			mask.m_Mask = intVal;
			return mask;
		}

		/// <summary>The name of layer, or "" when it is unnamed or not in 0..31.</summary>
		public static string LayerToName(int layer) {
			if (layer < 0 || layer >= layerNames.Length)
				return "";
			return layerNames[layer] ?? "";
		}

		/// <summary>The number of the layer with this name, or -1 when no layer has it.</summary>
		public static int NameToLayer(string layerName) {
			if (string.IsNullOrEmpty(layerName))
				return -1;
			for (int i = 0; i < layerNames.Length; i++)
				if (layerNames[i] == layerName)
					return i;
			return -1;
		}

		/// <summary>The mask with the bits of all the named layers set; unknown names are skipped.</summary>
		public static int GetMask(params string[] layerNames) {
			if (layerNames == null)
				throw new ArgumentNullException("layerNames");
			int mask = 0;
			foreach (string name in layerNames) {
				int layer = NameToLayer(name);
				if (layer != -1)
					mask |= 1 << layer;
			}
			return mask;
		}
	}
}
