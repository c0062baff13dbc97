using UnityEngine;

/// <summary>
/// Sits on the lock picture's texture object and keeps the AssetBundle the picture came from, so
/// it can be unloaded when the picture is hidden.
/// </summary>
public class ImageTextureTmp : MonoBehaviour
{
	[HideInInspector]
	public AssetBundle assetBundle_;
}
