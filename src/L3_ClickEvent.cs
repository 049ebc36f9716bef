/*
 * Attaches pointer handlers to game objects so that a plain C# action runs on click, press,
 * release, enter or exit. Each Set method makes sure the object has a collider, reuses or adds the
 * matching handler component, and stores the action and the repeat flag on it. Each handler
 * ignores events while L3_BlackOutController reports a fade in progress. By default a handler also
 * drops further events for about one second after it fires, using a timer that its Update counts
 * down every frame.
 */
using UnityEngine;
using UnityEngine.UI;


public class L3_ClickEvent
{

    /// <summary>
    /// The Transform overloads forward to the GameObject versions, where all the behaviour lives.
    /// </summary>
    public static void SetOnClickEvent(Transform TF, System.Action action, bool enableChainClick = false)
    {
        SetOnClickEvent(TF.gameObject, action, enableChainClick);
    }


    /// <summary>
    /// Calling this again on the same object replaces the earlier action rather than adding a
    /// second one, because the existing handler component is reused.
    /// </summary>
    public static void SetOnClickEvent(GameObject obj, System.Action action, bool enableChainClick = false)
    {
        // A BoxCollider is added only when no Collider of any kind is present, so an existing
        // collider keeps its shape.
        if (obj.GetComponent<Collider>() == null)
        {
            obj.AddComponent<BoxCollider>();
        }

        L3_OnPointerClick onClick = obj.GetComponent<L3_OnPointerClick>();
        if (onClick == null)
        {
            onClick = obj.AddComponent<L3_OnPointerClick>();
        }

        // With enableChainClick true every event gets through; with false the handler applies its
        // one-second lockout.
        onClick.onClickAction = action;
        onClick.enableChainClick = enableChainClick;
    }



    public static void SetOnPressEvent(Transform TF, System.Action action, bool enableChainClick = false)
    {
        SetOnPressEvent(TF.gameObject, action, enableChainClick);
    }


    public static void SetOnPressEvent(GameObject obj, System.Action action, bool enableChainClick = false)
    {
        if (obj.GetComponent<Collider>() == null)
        {
            obj.AddComponent<BoxCollider>();
        }

        L3_OnPointerPress onClick = obj.GetComponent<L3_OnPointerPress>();
        if (onClick == null)
        {
            onClick = obj.AddComponent<L3_OnPointerPress>();
        }

        onClick.onPressAction = action;
        onClick.enableChainClick = enableChainClick;
    }


    public static void SetOnReleaseEvent(Transform TF, System.Action action, bool enableChainClick = false)
    {
        SetOnReleaseEvent(TF.gameObject, action, enableChainClick);
    }


    public static void SetOnReleaseEvent(GameObject obj, System.Action action, bool enableChainClick = false)
    {
        if (obj.GetComponent<Collider>() == null)
        {
            obj.AddComponent<BoxCollider>();
        }

        L3_OnPointerUp onClick = obj.GetComponent<L3_OnPointerUp>();
        if (onClick == null)
        {
            onClick = obj.AddComponent<L3_OnPointerUp>();
        }

        onClick.onReleaseAction = action;
        onClick.enableChainClick = enableChainClick;
    }


    public static void SetOnEnterEvent(Transform TF, System.Action action, bool enableChainClick = false)
    {
        SetOnEnterEvent(TF.gameObject, action, enableChainClick);
    }


    public static void SetOnEnterEvent(GameObject obj, System.Action action, bool enableChainClick = false)
    {
        if (obj.GetComponent<Collider>() == null)
        {
            obj.AddComponent<BoxCollider>();
        }

        L3_OnPointerEnter onClick = obj.GetComponent<L3_OnPointerEnter>();
        if (onClick == null)
        {
            onClick = obj.AddComponent<L3_OnPointerEnter>();
        }

        onClick.onEnterAction = action;
        onClick.enableChainClick = enableChainClick;
    }


    public static void SetOnExitEvent(Transform TF, System.Action action, bool enableChainClick = false)
    {
        SetOnExitEvent(TF.gameObject, action, enableChainClick);
    }


    public static void SetOnExitEvent(GameObject obj, System.Action action, bool enableChainClick = false)
    {
        if (obj.GetComponent<Collider>() == null)
        {
            obj.AddComponent<BoxCollider>();
        }

        L3_OnPointerExit onClick = obj.GetComponent<L3_OnPointerExit>();
        if (onClick == null)
        {
            onClick = obj.AddComponent<L3_OnPointerExit>();
        }

        onClick.onExitAction = action;
        onClick.enableChainClick = enableChainClick;
    }
}

/// <summary>
/// The same pattern is shared by all five handlers: events that arrive during a fade are dropped
/// without touching the timer.
/// </summary>
public class L3_OnPointerClick : MonoBehaviour, UnityEngine.EventSystems.IPointerClickHandler
{
    public System.Action onClickAction = () => { };
    public bool enableChainClick;
    float enableChainClickWait;

    public void OnPointerClick(UnityEngine.EventSystems.PointerEventData eventData)
    {
        if (L3_BlackOutController.enableBlackOut) return;
        // With chain clicks off, the wait set by the last event must have counted down past zero.
        // A click at time 0 sets the wait to 1; at 60 frames per second it is about 0.5 after 30
        // frames, so a second click then is ignored, and it reaches zero after about a second.
        if (!enableChainClick && enableChainClickWait > 0) return;
        // The wait is set even when chain clicks are on, so turning the flag off later still
        // respects a recent event.
        enableChainClickWait = 1;
        onClickAction();
    }

    /// <summary>
    /// Keeps counting down every frame, even below zero, because only whether the value is above
    /// zero matters.
    /// </summary>
    void Update()
    {
        enableChainClickWait -= Time.deltaTime;
    }
}

public class L3_OnPointerPress : MonoBehaviour, UnityEngine.EventSystems.IPointerDownHandler
{
    public System.Action onPressAction = () => { };
    public bool enableChainClick;
    float enableChainClickWait;

    /// <summary>
    /// Fires when the pointer goes down, under the same fade and lockout rules.
    /// </summary>
    public void OnPointerDown(UnityEngine.EventSystems.PointerEventData eventData)
    {
        if (L3_BlackOutController.enableBlackOut) return;
        if (!enableChainClick && enableChainClickWait > 0) return;
        enableChainClickWait = 1;
        onPressAction();
    }
    void Update()
    {
        enableChainClickWait -= Time.deltaTime;
    }
}

public class L3_OnPointerUp : MonoBehaviour, UnityEngine.EventSystems.IPointerUpHandler
{
    public System.Action onReleaseAction = () => { };
    public bool enableChainClick;
    float enableChainClickWait;

    /// <summary>
    /// Has its own timer, independent of any press handler on the same object.
    /// </summary>
    public void OnPointerUp(UnityEngine.EventSystems.PointerEventData eventData)
    {
        if (L3_BlackOutController.enableBlackOut) return;
        if (!enableChainClick && enableChainClickWait > 0) return;
        enableChainClickWait = 1;
        onReleaseAction();
    }
    void Update()
    {
        enableChainClickWait -= Time.deltaTime;
    }
}

public class L3_OnPointerEnter : MonoBehaviour, UnityEngine.EventSystems.IPointerEnterHandler
{
    public System.Action onEnterAction = () => { };
    public bool enableChainClick;
    float enableChainClickWait;
    /// <summary>
    /// Enter and exit handlers keep separate timers, so leaving and re-entering within a second
    /// reports the exit but not the second enter.
    /// </summary>
    public void OnPointerEnter(UnityEngine.EventSystems.PointerEventData eventData)
    {
        if (L3_BlackOutController.enableBlackOut) return;
        if (!enableChainClick && enableChainClickWait > 0) return;
        enableChainClickWait = 1;
        onEnterAction();
    }
    void Update()
    {
        enableChainClickWait -= Time.deltaTime;
    }
}

public class L3_OnPointerExit : MonoBehaviour, UnityEngine.EventSystems.IPointerExitHandler
{
    public System.Action onExitAction = () => { };
    public bool enableChainClick;
    float enableChainClickWait;
    public void OnPointerExit(UnityEngine.EventSystems.PointerEventData eventData)
    {
        if (L3_BlackOutController.enableBlackOut) return;
        if (!enableChainClick && enableChainClickWait > 0) return;
        enableChainClickWait = 1;
        onExitAction();
    }

    void Update()
    {
        enableChainClickWait -= Time.deltaTime;
    }
}
