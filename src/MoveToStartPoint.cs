/*
 * Places this object at the object named gameObjectGizmoName, reports that transform to
 * Controllers, then destroys the marker and this component so the work happens only once.
 */
using UnityEngine;


public class MoveToStartPoint : MonoBehaviour  {

    public string gameObjectGizmoName = "StartPointGizmo";

    private void SendStartPosition(Transform startPointTransform)
    {
        Controllers.StartPosition(startPointTransform);
    }

    private void Start()
    {
        GameObject startPoint = GameObject.Find(gameObjectGizmoName);        
        if (startPoint != null)
        {            
            Transform startPointTransform = startPoint.transform;
            transform.position = startPointTransform.position;
            transform.rotation = startPointTransform.rotation;
            // The transform is reported before its object is destroyed, so Controllers receives it
            // while it is still live.
            SendStartPosition(startPointTransform);
            DestroyImmediate(startPointTransform.gameObject);
        }

        // The component removes itself even when no marker was found.
        DestroyImmediate(this);
    }
}
