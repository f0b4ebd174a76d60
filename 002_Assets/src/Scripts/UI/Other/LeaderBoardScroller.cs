/*
 * Recycles a fixed pool of row objects to show a long vertical list. Init takes the ScrollRect's
 * existing children as the pool, stretches the content to the full row count, and fills each
 * pooled row through the caller's callback. On the first scroll event the layout components are
 * switched off and the row spacing is measured. After that, OnScroll moves any row that drifts
 * past a margin above or below the ScrollRect's origin to the opposite end of the pool. UpdateData
 * turns a row's local y position into a data index and passes it with the row to the callback, so
 * indices can fall outside the data range.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 无限滚动View
/// </summary>
public class LoopScrollRect : MonoBehaviour
{
  private Vector2 _newAnchoredPosition = Vector2.zero;
  #region 组件们
  private ScrollRect _scrollRect;
  private ContentSizeFitter _contentSizeFitter;
  private VerticalLayoutGroup _verticalLayoutGroup;
  private HorizontalLayoutGroup _horizontalLayoutGroup;
  private GridLayoutGroup _gridLayoutGroup;
  #endregion

  #region Bool判断们
  /// <summary>
  /// 是否竖向滚动
  /// </summary>
  private bool _isVertical;
  /// <summary>
  /// 是否横向滚动
  /// </summary>
  private bool _isHorizontal;
  #endregion

  #region Offset和Margin
  /// <summary>
  /// 横向滚动余量
  /// </summary>
  private float _disableMarginX;
  /// <summary>
  /// 竖向滚动余量
  /// </summary>
  private float _disableMarginY;
  /// <summary>
  /// 已经取消排序组件
  /// </summary>
  private bool _hasDisabledGridComponents;
  /// <summary>
  /// 缓冲值
  /// </summary>
  private float _treshold;
  /// <summary>
  /// 列表个数
  /// </summary>
  private int _itemCount;
  /// <summary>
  /// 记录横向偏量
  /// </summary>
  private float _recordOffsetX;
  /// <summary>
  /// 记录竖向偏量
  /// </summary>
  private float _recordOffsetY;
  /// <summary>
  /// Extra height added below the last row when Init sizes the content.
  /// </summary>
  private float bottomSpace = 30;
  private float topSpace = 10;

  #endregion

  private int firstChildIndex;
  /// <summary>
  /// Set at the end of a successful Init; OnScroll moves no rows before it is set.
  /// </summary>
  public bool init;

  private bool scrollDisable;
  private float firstChildPosY;
  /// <summary>
  /// Height of the first child, taken as the height of every row when sizing content and converting
  /// positions to indices.
  /// </summary>
  private float childHeight;
  private System.Action<int, RectTransform> UpdateItemInfo;
  /// <summary>
  /// Pooled row transforms in child order; Init appends the content's children.
  /// </summary>
  private List<RectTransform> items = new List<RectTransform>();
  /// <summary>
  /// Data row count passed to Init; the content is stretched only when it exceeds the number of
  /// pooled children.
  /// </summary>
  private int itemsCount = 30;
  /// <summary>
  /// Nonzero after OnScroll switches to Clamped at an end; the next OnScroll call resets it and
  /// returns before the end checks.
  /// </summary>
  private float updateItems = 0;

  private void Awake()
  {
  }

  /// <summary>
  /// 初始化加载组件
  /// </summary>
  public void Init(int count, System.Action<int, RectTransform> updateItemInfo)
  {
    // Nothing is set up, and init stays false, when this object has no ScrollRect.
    if (GetComponent<ScrollRect>() != null)
    {
      _scrollRect = GetComponent<ScrollRect>();
      _scrollRect.onValueChanged.AddListener(OnScroll);
      // Unrestricted movement lets the content move past its bounds while rows are recycled;
      // OnScroll switches it to Clamped near the ends.
      _scrollRect.movementType = ScrollRect.MovementType.Unrestricted;

      for (int i = 0; i < _scrollRect.content.childCount; i++)
      {
        items.Add(_scrollRect.content.GetChild(i).GetComponent<RectTransform>());
      }

      if (_scrollRect.content.GetComponent<VerticalLayoutGroup>() != null)
      {
        _verticalLayoutGroup = _scrollRect.content.GetComponent<VerticalLayoutGroup>();
      }
      if (_scrollRect.content.GetComponent<HorizontalLayoutGroup>() != null)
      {
        _horizontalLayoutGroup = _scrollRect.content.GetComponent<HorizontalLayoutGroup>();
      }
      if (_scrollRect.content.GetComponent<GridLayoutGroup>() != null)
      {
        _gridLayoutGroup = _scrollRect.content.GetComponent<GridLayoutGroup>();
      }
      if (_scrollRect.content.GetComponent<ContentSizeFitter>() != null)
      {
        _contentSizeFitter = _scrollRect.content.GetComponent<ContentSizeFitter>();
      }
      _isHorizontal = _scrollRect.horizontal;
      _isVertical = _scrollRect.vertical;

      if (_isHorizontal && _isVertical)
      {
        Debuger.LogError(LOGID.Old, "UI_InfiniteScroll doesn't support scrolling in both directions, plase choose one direction (horizontal or vertical)");
      }

      _itemCount = _scrollRect.content.childCount;

      // Requires at least one pooled child; row height comes from items[0].
      childHeight = items[0].GetComponent<RectTransform>().rect.height;

      itemsCount = count;
      if (itemsCount > _itemCount)
      {
        // For example, 100 entries of 100 units each give a content height of 100 * 100 + 30 =
        // 10030.
        _scrollRect.content.sizeDelta = new Vector2(_scrollRect.content.sizeDelta.x, count * childHeight + bottomSpace);
      }

      // Requires a VerticalLayoutGroup on the content; its top padding sets the reference y that
      // UpdateData measures indices from.
      firstChildPosY = -_scrollRect.content.GetComponent<VerticalLayoutGroup>().padding.top - items[0].GetComponent<RectTransform>().rect.y / 2;
      UpdateItemInfo += updateItemInfo;

      // Each pooled row gets its first data from its layout position, so the callback runs once
      // per child before any scroll.
      for (int i = 0; i < items.Count; i++)
      {
        UpdateData(items[i]);
      }

      init = true;
      Debuger.Log(LOGID.Old, "LoopScrollRect init finish");
    }
    else
    {
      Debuger.LogError(LOGID.Old, "UI_InfiniteScroll => No ScrollRect component found");
    }
  }

  /// <summary>
  /// 第一次拖动的初始化
  /// </summary>
  private void DisableGridComponents()
  {
    // Needs at least two children, because spacing is the y distance between items[0] and items[1]
    // as the layout placed them; e.g. rows 100 apart with 10 children give a margin of 500.
    if (_isVertical)
    {
      _recordOffsetY = items[0].GetComponent<RectTransform>().anchoredPosition.y - items[1].GetComponent<RectTransform>().anchoredPosition.y;
      //滚动余量 = _recordOffsetY * item个数 / 2f
      _disableMarginY = _recordOffsetY * _itemCount / 2f;
    }
    if (_isHorizontal)
    {
      _recordOffsetX = items[1].GetComponent<RectTransform>().anchoredPosition.x - items[0].GetComponent<RectTransform>().anchoredPosition.x;
      _disableMarginX = _recordOffsetX * _itemCount / 2f;
    }
    // The layout components are switched off so they stop repositioning children, which would undo
    // the anchoredPosition shifts OnScroll makes.
    if (_verticalLayoutGroup)
    {
      _verticalLayoutGroup.enabled = false;
    }
    if (_horizontalLayoutGroup)
    {
      _horizontalLayoutGroup.enabled = false;
    }
    if (_contentSizeFitter)
    {
      _contentSizeFitter.enabled = false;
    }
    if (_gridLayoutGroup)
    {
      _gridLayoutGroup.enabled = false;
    }

    _hasDisabledGridComponents = true;
  }

  /// <summary>
  /// 滑动列表
  /// </summary>
  public void OnScroll(Vector2 pos)
  {
    // The first scroll event does the one-time measurement, even before init is set.
    if (!_hasDisabledGridComponents)
    {
      DisableGridComponents();
    }
    if (!init)
    {
      return;
    }
    if (scrollDisable)
    {
      return;
    }

    bool isItemPositionChange = false;

    for (int i = 0; i < items.Count; i++)
    {
      if (_isVertical)
      {
        // Positions are compared in the ScrollRect's local space, so the margin is measured from
        // its origin.
        Vector3 itempos=_scrollRect.transform.InverseTransformPoint(items[i].gameObject.transform.position);
        // A row above the margin moves down by the whole pool span; e.g. 10 rows 100 apart shift
        // by 1000, and with spacing equal to row height UpdateData gives it an index 10 higher.
        if (itempos.y>_disableMarginY+ _treshold)
        {
          _newAnchoredPosition = items[i].anchoredPosition;
          _newAnchoredPosition.y -= _itemCount * _recordOffsetY;
          items[i].anchoredPosition = _newAnchoredPosition;
          UpdateData(items[i]);
         
          isItemPositionChange = true;


        }
        else if (_scrollRect.transform.InverseTransformPoint(items[i].gameObject.transform.position).y < -_disableMarginY)
        {
          // A row below the negative margin moves up by the same span, lowering its index.
          _newAnchoredPosition = items[i].anchoredPosition;
          _newAnchoredPosition.y += _itemCount * _recordOffsetY;
          items[i].anchoredPosition = _newAnchoredPosition;
          UpdateData(items[i]);
          isItemPositionChange = true;
        }
      }
    }

    // If an end was reached on the previous event, this event skips the end checks.
    if (updateItems != 0)
    {
      updateItems = 0;
      return;
    }

    if (!isItemPositionChange)
    {
      Vector2 content = _scrollRect.content.anchoredPosition;
      
      // Content pushed past its full height minus the viewport height means the end of the list is
      // reached; a negative y means the start.
      if (content.y > (_scrollRect.content.sizeDelta.y - _scrollRect.viewport.rect.height))
      {
        _scrollRect.movementType = ScrollRect.MovementType.Clamped;

        updateItems = 1;
      }
      else if (_scrollRect.content.anchoredPosition.y < 0)
      {
        _scrollRect.movementType = ScrollRect.MovementType.Clamped;
        updateItems = -1;
      }
    }


  }

  public void Update()
  {
    if (!init)
    {
      return;
    }
  }

  private void DoComplete()
  { 
    scrollDisable = false;
  }

  /// <summary>
  /// 更新数据
  /// </summary>
  /// <param name="item"></param>
  public void UpdateData(RectTransform item)
  {
    // The index is the distance below the reference y counted in row heights; e.g. reference -50,
    // height 100 and row y -350 give (-50 + 350) / 100 = 3.
    int index = (int)((firstChildPosY - item.transform.localPosition.y) / childHeight);

    // The int cast truncates toward zero, so a row less than one height above the reference would
    // also read 0; e.g. y 20 gives -0.7, cast to 0, then decremented to -1.
    if (firstChildPosY - item.transform.localPosition.y < 0)
    {
      index--;
    }

    // The callback also receives indices outside the data range and must handle them itself.
    UpdateItemInfo(index, item);

  }
}
