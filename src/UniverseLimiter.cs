/*
 * Builds a rectangular boundary from four copies of a bar prefab, centred on the world origin. Its
 * size comes from DefaultLimitSize at start and from SetLimitSize later.
 */
using UnityEngine;

public class UniverseLimiter : MonoBehaviour
{
    [SerializeField] private GameObject BarLimitPrefab;
    [SerializeField] private Vector2 DefaultLimitSize = new Vector2(10, 10);

    private GameObject bar1, bar2, bar3, bar4;

    private Vector2 _limitSize;

    // Start is called before the first frame update
    void Start()
    {
        _limitSize = DefaultLimitSize;
        bar1 = Instantiate(BarLimitPrefab, transform);
        bar2 = Instantiate(BarLimitPrefab, transform);
        bar3 = Instantiate(BarLimitPrefab, transform);
        bar4 = Instantiate(BarLimitPrefab, transform);

        // Bars are placed here, and again by SetLimitSize.
        UpdateBars();
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void SetLimitSize(Vector2 size)
    {
        _limitSize = size;
        UpdateBars();
    }

    void UpdateBars()
    {
        // Top and bottom bars sit at plus and minus half the height and are scaled to the full
        // width. For example, size (10, 10) puts them at y = 5 and y = -5 with x scale 10.
        bar1.transform.position = new Vector2(0, _limitSize.y / 2);
        bar1.transform.localScale = new Vector2(_limitSize.x, 1);

        bar2.transform.position = new Vector2(0, -_limitSize.y / 2);
        bar2.transform.localScale = new Vector2(_limitSize.x, 1);

        // Right and left bars sit at plus and minus half the width, with y scale equal to the
        // height.
        bar3.transform.position = new Vector2(_limitSize.x / 2, 0);
        bar3.transform.localScale = new Vector2(1, _limitSize.y);

        bar4.transform.position = new Vector2(-_limitSize.x / 2, 0);
        bar4.transform.localScale = new Vector2(1, _limitSize.y);
    }
}
