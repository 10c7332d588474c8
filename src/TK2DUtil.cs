/*
 * Serializable data holders for tk2d font glyphs and kerning pairs, so Unity can store them in
 * assets.
 */
using System;
using UnityEngine;

[Serializable]
public class tk2dFontChar : object
{
    public Vector3 p0;

    public Vector3 p1;

    public Vector3 uv0;

    public Vector3 uv1;

    public bool flipped;

    public Vector2[] gradientUv;

    public float advance;

    public int channel;
}

[Serializable]
public class tk2dFontKerning : object
{
    public int c0;

    public int c1;

    public float amount;
}
