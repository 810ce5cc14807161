/*
 * On start, evens out the corner margins of the pause button and the indicators panel. For each
 * element, the larger of its two edge insets is replaced by the smaller one, and the size along
 * that axis is kept. For example, a pause button 40 from the left and 20 from the top is moved to
 * 20 from the left.
 */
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

        if (left > top)
        {
            Vector3[] cor = new Vector3[4];
            rt.GetWorldCorners(cor);
            // World corners are in screen pixels, so dividing by scaleFactor turns the width back
            // into canvas units. Corners 1 and 2 are the top-left and top-right.
            float width = (cor[2].x-cor[1].x)/canvas.scaleFactor;
            rt.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, top, width);
        }
        else
        {
            Vector3[] cor = new Vector3[4];
            rt.GetLocalCorners(cor);
            // Local corners are already in canvas units, so no scaling is needed.
            float height = cor[1].y-cor[0].y;
            rt.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, left, height);
        } 

        RectTransform rt2 = indicators.GetComponent<RectTransform>();
        // offsetMax is negated so both insets come out as positive distances from the right and
        // top edges.
        float indicatorsRight = -rt2.offsetMax.x;
        float indicatorsTop = -rt2.offsetMax.y;

        if (indicatorsRight > indicatorsTop)
        {
            Vector3[] cor = new Vector3[4];
            rt2.GetWorldCorners(cor);
            float width = (cor[2].x-cor[1].x)/canvas.scaleFactor;
            rt2.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Right, indicatorsTop, width);
        }
        else
        {
            Vector3[] cor = new Vector3[4];
            rt2.GetLocalCorners(cor);
            float height = cor[1].y-cor[0].y;
            rt2.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, indicatorsRight, height);
        } 
    }
}
