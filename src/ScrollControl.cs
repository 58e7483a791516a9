/*
 * Drives a horizontal hero picker. Every frame ResizeItem scales each cell by its distance from
 * the center object and takes the hero of the nearly full-size cell as current. It activates that
 * hero unless a click-driven snap is running. On drag end the pick is activated and BackToNearest
 * slides the content until a cell is centred. That method also stores the pick under "LHero". GoTo
 * does the same for a clicked cell.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class ScrollControl : MonoBehaviour, IBeginDragHandler, IEndDragHandler
{
    public HeroController heroController;
    public ScrollRect scrollRect;
    public GameObject center;
    /// <summary>
    /// Scale is 1 minus distance over sensitivity, clamped to 0.85 to 1. At 120, a distance of 12
    /// gives 0.9, and any distance of 18 or more gives 0.85.
    /// </summary>
    public float sensitivity = 120f;

    /// <summary>
    /// Starts at -1 so the first resolved hero is always activated.
    /// </summary>
    private int prevId = -1;
    private Coroutine coroutine;
    
    private int currentId;
    public bool fromHeroClick = false;
    
    public static ScrollControl instance = null;
    
    void Awake () 
    {
        ResizeItem();
        instance = this;
    }
    
    private void Update()
    {
        ResizeItem();
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        if (coroutine != null)
        {
            StopCoroutine(coroutine);
        }
    }
    
    public void OnEndDrag(PointerEventData eventData)
    {
        if (prevId != currentId)
        {
            prevId = currentId;
            heroController.ActiveHero(currentId);
        }
        
        coroutine = StartCoroutine(BackToNearest());
    }

    private void ResizeItem()
    {
        for (int i = 0; i < heroController.cells.Count; i++)
        {
            float distance = Mathf.Abs(center.transform.InverseTransformPoint(heroController.cells[i].cell.transform.position.x, 0, 0).x);
            float size = Mathf.Clamp(1 - distance / (sensitivity), 0.85f, 1f);
            heroController.cells[i].cell.transform.localScale = new Vector3(size, size, size);
            
            // Above 0.98 means within 2.4 units of center at the default sensitivity.
            if (heroController.cells[i].cell.transform.localScale.x > 0.98f)
            {
                if (!heroController.cells[i].isFree)
                {
                    currentId = heroController.cells[i].heroId;
                }
                else
                {
                    // A free cell in the center selects the last non-free cell instead.
                    for (int j = heroController.cells.Count - 1; j >= 0; j--)
                    {
                        if (!heroController.cells[j].isFree)
                        {
                            currentId = heroController.cells[j].heroId;
                            break;
                        }
                    }
                }
            }
        }
        
        if (prevId != currentId && !fromHeroClick)
        {
            prevId = currentId;
            heroController.ActiveHero(currentId);
        }
    }
    
    private Vector3 FindClosest()
    {
        foreach (var heroCell in heroController.cells)
        {
            // Takes the first cell in list order whose scale exceeds the minimum, so the list
            // order decides among several partly enlarged cells.
            if (heroCell.cell.transform.localScale.x > 0.85f)
            {
                if (!heroCell.isFree)
                {
                    // Stores the cell's id field, while ActiveHero receives heroId.
                    PlayerPrefs.SetInt("LHero", heroCell.id);
                }
                else
                {
                    // A free cell stores the last non-free cell's id, so at least one cell must be
                    // non-free.
                    PlayerPrefs.SetInt("LHero", (heroController.cells.LastOrDefault(h => !h.isFree)).id);
                }
                return heroCell.cell.transform.localPosition;
            }
        }

        return Vector3.zero;
    }

    private IEnumerator BackToNearest(HeroCell heroCell = null)
    {
        bool isElastic = false;
        if (heroCell == null)
        {
            // A drag-end call waits briefly before reading cell scales; a clicked cell is used at
            // once.
            yield return new WaitForSeconds(0.001f);
        }
        
        var toTarget = heroCell != null ? heroCell.cell.transform.localPosition : FindClosest();
        // A zero target is treated as no match and skips the slide; a cell whose local position is
        // exactly zero reads the same way.
        if (toTarget == Vector3.zero)
        {
            isElastic = true;
        }
        
        // The x is negated so the content moves opposite to the cell's offset, bringing the cell
        // to center.
        Vector3 toPosition = new Vector3(-toTarget.x, scrollRect.content.transform.localPosition.y, toTarget.z);
        while (!isElastic)
        {
            // Each frame closes 5 × deltaTime of the remaining gap, about 8% at 60 fps. The loop
            // ends within 1 unit, the FloatEqual default.
            scrollRect.content.transform.localPosition =
                Vector3.Lerp(
                    scrollRect.content.transform.localPosition,
                    toPosition,
                    Time.deltaTime * 5f);

            yield return null;

            if (FloatEqual(toPosition.x, scrollRect.content.transform.localPosition.x))
            {
                break;
            }
        }

        // Clears the click flag once the slide ends or is skipped; a coroutine stopped early
        // leaves the flag set.
        if (fromHeroClick)
        {
            fromHeroClick = false;
        }
    }

    public void GoTo(HeroCell heroCell)
    {
        // Activates the clicked hero at once, then restarts the snap toward that cell.
        currentId = heroCell.heroId;
        
        if (prevId != currentId)
        {
            prevId = currentId;
            heroController.ActiveHero(currentId);
        }
        
        if (coroutine != null)
        {
            StopCoroutine(coroutine);
        }
        
        coroutine = StartCoroutine(BackToNearest(heroCell));
    }

    private bool FloatEqual(float a, float b, float value = 1f)
    {
        return Mathf.Abs(a - b) < value;
    }
}
