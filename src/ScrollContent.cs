/*
 * Scrolls its RectTransform vertically at Speed units per second, restarting from StartPos on each
 * enable and whenever the position passes EndPos.
 */
using UnityEngine;

public sealed class ScrollContent : MonoBehaviour
{
    public float StartPos;
    public float EndPos;
    public float Speed;

    private RectTransform content;
    private float pos = 0;

    private void Awake()
    {
        content = transform as RectTransform;
    }

    void OnEnable()
    {
        pos = StartPos;
        content.anchoredPosition = new Vector2(0, pos);
    }

    void Update()
    {
        pos += Speed * Time.deltaTime;

        // StartPos 0, EndPos 100 and Speed 50 loop every two seconds.
        if (pos > EndPos)
        {
            pos = StartPos;
        }

        content.anchoredPosition = new Vector2(0, pos);
    }
}
