/*
 * Opens on the first page of the guideBook texts and pages with next and prev, each routed through
 * ShowPage, which clamps the index and sets the text, the counter and the arrows.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The game guide: the "guideBook" rows of the sequential texts, one page each.
/// </summary>
public class GuidBookUIController : MonoBehaviour
{
    public static GuidBookUIController instance;

    public GameObject guideBookUI;
    public Text pageText;
    public Text pageNumText;
    public GameObject leftBtn;
    public GameObject rightBtn;

    List<KeyStringPair> pages;
    int currentPage;

    void Awake()
    {
        if (instance == null)
            instance = this;
        else if (instance != this)
            Destroy(this);
    }

    public void open()
    {
        // Reloaded on each open, and next and prev read it, so open must run first.
        pages = TextHelper.GetSequancialText("guideBook");
        guideBookUI.SetActive(true);
        ShowPage(0);
    }

    public void close()
    {
        guideBookUI.SetActive(false);
    }

    public void OnClicked_next()
    {
        ShowPage(currentPage + 1);
    }

    public void OnClicked_prev()
    {
        ShowPage(currentPage - 1);
    }

    void ShowPage(int page)
    {
        // With 3 pages, prev from page 0 stays at 0; with none, the index stays 0, the text is
        // empty and the counter reads 1/0.
        currentPage = Mathf.Clamp(page, 0, Mathf.Max(pages.Count - 1, 0));
        pageText.text = pages.Count > 0 ? pages[currentPage].GetString() : string.Empty;
        pageNumText.text = (currentPage + 1) + "/" + pages.Count;
        leftBtn.SetActive(currentPage > 0);
        rightBtn.SetActive(currentPage < pages.Count - 1);
    }
}
