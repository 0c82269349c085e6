using UnityEngine;


public class MoveToStartPoint : MonoBehaviour  {

    public string gameObjectGizmoName = "StartPointGizmo";

    private void SendStartPosition(Transform startPointTransform)
    {
        Controllers.StartPosition(startPointTransform);
    }

    private void Start()
    {
        GameObject GOStartPoint = GameObject.Find(gameObjectGizmoName);        
        if (GOStartPoint != null)
        {            
            Transform startPointTransform = GOStartPoint.transform;
            Transform transform = gameObject.transform;
            transform.position = startPointTransform.position;
            transform.rotation = startPointTransform.rotation;
            SendStartPosition(startPointTransform);
            DestroyImmediate(startPointTransform.gameObject);
        }

        DestroyImmediate(this);
    }
}
