using UnityEngine;

/// <summary>
/// A collider that follows a skinned (animated) body mesh; here the mesh's bounds.
/// </summary>
public class SkinnedMeshCollider : MeshCollider
{
}
