/*
 * Groups graphics quality settings into one serializable object; nothing checks the field values
 * or their ranges.
 */
using System;

[Serializable]
public class quality {
	public int camDistance;
	public int worldDetail;
	public int textureQuality;
	public bool aniFiltering;
	public int antiAlias;
	public bool softParticles;
	public int shadowsLevel;
	public float lodBias;
	public float maxLod;
}
