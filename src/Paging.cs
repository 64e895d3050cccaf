/*
 * Declares the two callbacks an implementer supplies so paged content can be refilled and resized
 * for each page.
 */
using UnityEngine;

public interface PagingInterface
{
    // itemNumberはtotalItemNumを超えないようにあらかじめ制限されている
    // 現在のページに表示したいものに差し替えてください。
    void UpdateItems(int itemIndex, int itemNumberPerPage);

    // ページングに伴う表示領域のサイズ変更の必要などある場合にはここにリサイズ処理を加える
    void setPageObjects();
}
