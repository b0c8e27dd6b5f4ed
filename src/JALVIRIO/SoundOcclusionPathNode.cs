namespace JALVIRIO {
	/// <summary>
	/// A zone or portal that sound passes on its way to the listener.
	/// </summary>
	public class SoundOcclusionPathNode {
		public SoundOcclusionZone zone;
	}
}
