/*
 * Declares the shared vocabulary used across the game: play and build states, piece kinds and
 * per-piece states, effects, easing curves, match shapes, screen ratios and goal data. It also
 * provides UI tween options and a rebuild hook for sprite-collection users. These are enums and
 * plain structs with no behaviour, so all logic lives in the code that switches on them.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LitJson;


public enum PlayStatus 
{
	Waiting,
	Loading,
	Moving,
	Buying,
	Buyed,
	Start,
    Play,
	Clear,
	Die,
	Return,
	Retry,
    Pause,
    Next,
    Failed
}

public enum Version 
{
    demo,
    free,
    full
}

/// <summary>
/// Each name lists the ratio followed by example resolutions. AR_Unknown comes last, after every
/// named ratio.
/// </summary>
public enum ScreenAspectRatio  
{
	AR_3_2_480x320_960x640,
	AR_4_3_640x480_1024x768,
	AR_5_3_800x480, // aka 15:9 // aka WVGA
	AR_5_4_1280x1024, // aka SXGA
	AR_16_9_1024x600,
	AR_16_9_854x480_960x540_1280x720_1920x1080_1024x576,
	AR_16_10_1920x1200, // aka WUXGA
	
	AR_Unknown
};


public enum LoopType 
{
    loop,
    pingPong,
}

/// <summary>
/// Other is pinned to -1, so Empty is 0 and the colours run from Red as 1 to Green as 6.
/// </summary>
public enum BunType  
{
    Other = -1,
    Empty ,
    Red ,
    Purple ,
    Blue ,
    Orange ,
    Yellow ,
    Green ,
}


/// <summary>
/// Most entries come in threes: a request, its in-progress form and its finished form, such as
/// Fall, Falling and Falled.
/// </summary>
public enum BunState 
{
    Empty,
    Yes,
    Bug,
    Buging,
    Buged,
    Born,
    Borning,
    Borned,
    Exchage,
    Exchanging,
    Exchaged,
    ReExchang,
    Reborn,
    Reborning,
    Reborned,
    Rebuild,
    Rebuilding,
    Rebuilded,
    Fall,
    Falling,
    Falled,
    Gather,
    Gathering,
    Gathered,
    Left,
    Lefting,
    Lefed,
    Move,
    Moving,
    Moved,
    Unlock,
    Unlocking,
    Unlocked,
    Skin,
    Skining,
    Skined,
    VShake,
    VShaking,
    VShaked,
    HShake,
    HShaking,
    HShaked,
    LShake,
    LShaking,
    LShaked,
    Decrease,
    Decreasing,
    Decreased,
    Die,
    Dieing,
    Died,
}

public enum BunFrameState 
{
    Born,
    Borning,
    Borned,
    Normal
}

public enum BunEffect
{
    Bun,
    Pet,
    Cage,
    Wood,
    Wall,
    Bug,
    BugSon,
    Grass,
    Guid,
    Colour,
    Bomb,
    Push,
    Cross,
    Mud,
    Second,
    Score,
    Step,
    Counter,
    Bombo_T_Shape,
    Bombo_Five,
    Bombo_Four_H,
    Bombo_Four_V,
    Back,
    Back1,
    Back2,
}

public enum BunAction
{
    Move,
    Locked
}

public enum EaseType 
{
    easeInQuad,
    easeOutQuad,
    easeInOutQuad,
    easeInCubic,
    easeOutCubic,
    easeInOutCubic,
    easeInQuart,
    easeOutQuart,
    easeInOutQuart,
    easeInQuint,
    easeOutQuint,
    easeInOutQuint,
    easeInSine,
    easeOutSine,
    easeInOutSine,
    easeInExpo,
    easeOutExpo,
    easeInOutExpo,
    easeInCirc,
    easeOutCirc,
    easeInOutCirc,
    linear,
    spring,
    easeInBounce,
    easeOutBounce,
    easeInOutBounce,
    easeInBack,
    easeOutBack,
    easeInOutBack,
    easeInElastic,
    easeOutElastic,
    easeInOutElastic,
	punch
}

public enum CellGroupType 
{
    Three,
    Four,
    Five,
    LShape,
    TShape
}

public enum TargetSet 
{
    Time,
    Move,
}
/// <summary>
/// Target is a struct, so assigning it copies Set, Total and Rest. The copies still share one
/// ArrayList reference.
/// </summary>
public struct Target 
{
    public TargetSet Set;
    public int Total;
    public int Rest;
    public ArrayList List;
}

public struct EffectTool 
{
    public string toolName;
    public BunEffect Effect;
}


namespace tk2dRuntime
{
    /// <summary>
    /// Implementers report whether they depend on a given sprite collection, and rebuild themselves
    /// when ForceBuild is called.
    /// </summary>
    public interface ISpriteCollectionForceBuild
    {
        bool UsesSpriteCollection(tk2dSpriteCollectionData spriteCollection);
        void ForceBuild();
    }
}



namespace AnimationOrTween
{
    /// <summary>
    /// The values act as signs: Reverse is -1, Forward is 1, and Toggle is 0.
    /// </summary>
    public enum Direction
    {
        Reverse = -1,
        Toggle = 0,
        Forward = 1,
    }

    /// <summary>
    /// This uses the same signs as Direction, so -1 ties to reverse play and 1 to forward play.
    /// </summary>
    public enum DisableCondition
    {
        DisableAfterReverse = -1,
        DoNotDisable = 0,
        DisableAfterForward = 1,
    }
    
    public enum EnableCondition
    {
        DoNothing = 0,
        EnableThenPlay = 1,
    }

    /// <summary>
    /// The True and False variants split OnHover, OnPress, OnActivate and OnSelect by the state
    /// passed with the event.
    /// </summary>
    public enum Trigger
    {
        OnClick,
        OnHover,
        OnPress,

        OnHoverTrue,
        OnHoverFalse,
        OnPressTrue,
        OnPressFalse,

		OnActivate,
		OnActivateTrue,
		OnActivateFalse,
		
		OnDoubleClick,
        OnSelect,
        OnSelectTrue,
        OnSelectFalse,
    }
}
