using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class ScaleUI : MonoBehaviour
{
    [SerializeField]
    GameObject pauseButton;
     [SerializeField]
    GameObject indicators;

    [SerializeField]
    private Canvas canvas;
    void Start()
    {
        RectTransform rt = pauseButton.GetComponent<RectTransform>();
        float left = rt.offsetMin.x;
        float top = -rt.offsetMax.y;

        // Whichever corner gap is smaller is kept, and the other is set to match it.
        if (left > top)
        {
            Vector3[] cor = new Vector3[4];
            rt.GetWorldCorners(cor);
            // Dividing by the canvas scale factor converts a world-space span into canvas units
            // before the button is resized.
            float height = (cor[2].x-cor[1].x)/canvas.scaleFactor;
            rt.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, top, height);
        }
        else
        {
            Vector3[] cor = new Vector3[4];
            rt.GetLocalCorners(cor);
            float width = cor[1].y-cor[0].y;
            rt.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, left, width);
        } 

        RectTransform rt2 = indicators.GetComponent<RectTransform>();
        // Both values come from offsetMax, so they measure the gaps from the right and top edges.
        float left2 = -rt2.offsetMax.x;
        float bottom = -rt2.offsetMax.y;

        if (left2 > bottom)
        {
            Vector3[] cor = new Vector3[4];
            rt2.GetWorldCorners(cor);
            float height = (cor[2].x-cor[1].x)/canvas.scaleFactor;
            rt2.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Right, bottom, height);
        }
        else
        {
            Vector3[] cor = new Vector3[4];
            rt2.GetLocalCorners(cor);
            float width = cor[1].y-cor[0].y;
            rt2.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, left2, width);
        } 
    }
}
