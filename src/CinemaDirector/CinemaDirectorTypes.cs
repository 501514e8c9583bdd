/*
 * Shared delegates, enums and interfaces for the cutscene code. They cover event handler
 * signatures for cutscenes and shot begin and end, categories for cutscene items and timeline
 * tracks, and playback, revert and start settings. They also define small contracts for tracks
 * bound to one actor or to many, and for optimizable, bakeable or revertable parts.
 */
using System.Collections.Generic;
using UnityEngine;

namespace CinemaDirector
{
    public delegate void CutsceneHandler(object sender, CutsceneEventArgs e);

    public enum CutsceneItemGenre
    {
        ActorItem,
        AudioClipItem,
        CameraShot,
        CurveClipItem,
        GlobalItem,
        MecanimItem,
        MultiActorCurveClipItem,
        TransformItem,
        ComponentItem
    }

    public interface IActorTrack
    {
        Transform Actor { get; }
    }

    public interface IMultiActorTrack
    {
        List<Transform> Actors { get; }
    }

    internal interface IOptimizable
    {
        bool CanOptimize { get; set; }
        void Optimize();
    }

    public enum PlaybackMode
    {
        Disabled,
        Runtime,
        EditMode,
        RuntimeAndEdit
    }

    /// <summary>
    /// Members are numbered in declaration order, so None has the value 5 and a zero-initialized
    /// field of this type holds Color, not None.
    /// </summary>
    public enum PropertyTypeInfo
    {
        Color,
        Double,
        Float,
        Int,
        Long,
        None,
        Quaternion,
        Vector2,
        Vector3,
        Vector4
    }

    public enum RevertMode
    {
        Revert,
        Finalize
    }

    public delegate void ShotBeginsEventHandler(object sender, ShotEventArgs e);
    public delegate void ShotEndsEventHandler(object sender, ShotEventArgs e);

    /// <summary>
    /// OnStart is member 0, so it is the value an unset field of this type holds.
    /// </summary>
    public enum StartMethod
    {
        OnStart,
        OnTrigger,
        OnTriggerStayAndButtonDown,
        None
    }

    public enum TimelineTrackGenre
    {
        GlobalTrack,
        ActorTrack,
        MultiActorTrack,
        CharacterTrack,
        ShotTrack
    }
}

namespace CinemaDirector.Helpers
{
    internal interface IBakeable
    {
        void Bake();
    }

    internal interface IRevertable
    {
        RevertMode EditorRevertMode { get; set; }
        RevertMode RuntimeRevertMode { get; set; }
        RevertInfo[] CacheState();
    }
}
