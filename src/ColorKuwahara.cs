/*
 * Declares five option enums with no logic of their own; SampleCount's values equal the counts
 * they name, so casting one to int gives that number directly.
 */
using UnityEngine;

public enum SampleMode
{
    Reguar = 0,
    Randomize = 1,
    URotate = 2,
}

public enum Grading
{
    None  = 0,
    Grade = 1,
}

public enum SampleCount
{
    Three = 3,
    Four  = 4,
    Five  = 5,
    Six   = 6,
}

public enum CombineMode
{
    Max       = 0,
    Min       = 1,
    Intensity = 2,
}

public enum StorkeAnimationAngleMode
{
    RotateLeft  = 0,
    RotateRight = 1,
    Jitter      = 2,
}
