using Prilevan.I18n.Unity;
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// An interactive object interaction.
/// </summary>
[RequireComponent(typeof(InteractiveObject))]
public abstract class Interaction : MonoBehaviour
{
    /// <summary>
    /// DISCRETE ones go in the radial menu; CONTINUOUS ones are driven by a drag.
    /// </summary>
    public enum Mode
    {
        DISCRETE,
        CONTINUOUS
    }

    /// <summary>
    /// List of parents interaction
    /// </summary>
    public Interaction[] parents;

    /// <summary>
    /// All Possibles Interactions
    /// </summary>
    public abstract bool Possible
    {
        get;
        set;
    }
    /// <summary>
    /// Interaction behaviour. Get Discrete if there is only 2 states (ex: light toggle). Get ContinuousInteradtion if there is many possible states (ex: radio volume level, lamp)
    /// </summary>
    public abstract Mode InteractionMode { get; }
    /// <summary>
    /// Raised by ActionBegan and ActionEnded; children added with RegisterToParents listen to them.
    /// </summary>
    public event System.Action OnActionBegin;
    public event System.Action OnActionEnd;

    /// <summary>
    /// Character action. Will appear when the parent element is hovered. Example Use : Open, Close, ...
    /// </summary>
    public I18nString action;
    /// <summary>
    /// Icon to display when the parent element is hovered.
    /// </summary>
    public Texture icon;
    /// <summary>
    /// Icon to display when the parent element and this action is hovered.
    /// </summary>
    public Texture icon_Highlighted;

    public abstract void OnInteraction ();
    /// <summary>
    /// By default both begin and end run the interaction once more; subclasses override this to
    /// change it.
    /// </summary>
    public virtual void OnInteractionBegin ()
    {
        OnInteraction ();
    }
    public virtual void OnInteractionEnd ()
    {
        OnInteraction ();
    }

    /// <summary>
    /// Call from Awake; parents must not be null. Handlers are added and never removed.
    /// </summary>
    public void RegisterToParents()
    {
        foreach(Interaction parent in parents)
        {
            parent.OnActionBegin += OnInteractionBegin;
            parent.OnActionEnd += OnInteractionEnd;
        }
    }

    protected void ActionBegan ()
    {
        if (OnActionBegin != null)
            OnActionBegin ();
    }

    protected void ActionEnded ()
    {
        if (OnActionEnd != null)
            OnActionEnd ();
    }
}
