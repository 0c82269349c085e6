using UnityEngine;

/// <summary>
/// Операции с мешами загруженной модели.
/// </summary>
public static class MeshOp
{
    /// <summary>
    /// Добавляет каждому объекту коллайдер по его мешу.
    /// </summary>
    public static void AddReducedMeshColliders(GameObject[] objects, string method)
    {
        foreach (GameObject go in objects)
        {
            // Calling this again on the same objects adds a second MeshCollider to each.
            go.AddComponent<MeshCollider>();
        }
    }
}
