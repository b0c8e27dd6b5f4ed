/*
 * Holds an ordered list of nodes that together form one occlusion path.
 */
using UnityEngine;
using System.Collections.Generic;

namespace JALVIRIO {
	public class SoundOcclusionPath {
		public List<SoundOcclusionPathNode> pathNodes = new List<SoundOcclusionPathNode>();
	}
}
