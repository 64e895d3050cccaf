/*
 * Keeps a zero-based current page over a fixed item count and page size, and drives a
 * PagingInterface to refresh the items shown. Until init sets a nonzero page count, changePage
 * does nothing. UpdateItems sends each item index on the current page to the interface and
 * rebuilds the "current/total" text. It then forces a garbage collection and unloads unused
 * assets.
 */
using UnityEngine;
using System;

public class PagingUtil
{
    protected int totalItemNum;
    protected int mPageIndex;
    protected int mPageCount;
    protected int itemNumberPerPage;

    private string pagingText = string.Empty;

    public PagingUtil()
    {

    }
    public void init(int totalItemNum, int itemNumberPerPage)
    {
        // Rounds the page count up, so 25 items at 10 per page give (25+9)/10 = 3 pages, and 0
        // items give 0.
        mPageCount = (totalItemNum + (itemNumberPerPage - 1)) / itemNumberPerPage;
        this.itemNumberPerPage = itemNumberPerPage;
        this.totalItemNum = totalItemNum;

        pagingText = "1/" + mPageCount;
    }

    public void changePage(int iMove)
    {
        if (mPageCount == 0)
        {
            return;
        }
        // Moving past either end wraps around. With 3 pages, index 0 moved by -1 gives -1, then 2.
        // Index 2 moved by +2 gives 4, and 4 % 3 gives 1.
        mPageIndex += iMove;

        // 指定した値にページ番号を設定
        while (mPageIndex < 0)
        {
            mPageIndex += mPageCount;
        }
        if (mPageIndex >= mPageCount)
        {
            mPageIndex %= mPageCount;
        }
    }

    // ページを直接指定（ページが範囲内に収まるように調整）
    public void setCurrentPageNumber(int page)
    {
        // Too large a page becomes the last page, so 5 with 3 pages becomes 2.
        if (page > mPageCount - 1)
        {
            page = mPageCount - 1;
        }
        mPageIndex = page;
    }

    public void UpdateItems(PagingInterface pagingObject)
    {
        for (int i = 0; i < itemNumberPerPage; ++i)
        {
            int itemNumber = (itemNumberPerPage) * mPageIndex + i;
            // On the last partial page, 25 items at page 2 give indexes 20 to 29, and only 20 to
            // 24 are sent.
            if (itemNumber < totalItemNum)
            {
                pagingObject.UpdateItems(itemNumber, itemNumberPerPage);
            }
        }
        // ページに関するテキスト
        pagingText = string.Format("{0}/{1}", mPageIndex + 1, mPageCount);
        pagingObject.setPageObjects();

        // 強制的ガベージ回収
        GC.Collect();
        Resources.UnloadUnusedAssets();
    }

    public string getPagingText()
    {
        return pagingText;
    }

    public int getIndex(int index)
    {
        // Uses the same formula as UpdateItems to turn a slot on the current page into an overall
        // item index.
        return itemNumberPerPage * mPageIndex + index;
    }

    public int getPageCount()
    {
        return mPageCount;
    }

    public int getCurrentPage()
    {
        return mPageIndex;
    }
}
