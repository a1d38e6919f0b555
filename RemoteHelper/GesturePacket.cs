#pragma warning disable 1591

using System;
using RemoteHelper.Data;

internal sealed class GesturePacket
{
    public GesturePacket(byte[] iv)
    {
        // Packets shorter than 12 bytes leave every field at its default.
        if (iv.Length < 12) return;

        // Byte 0 is the gesture type; bytes 1-3 are skipped; X and Y are floats at offsets 4 and 8
        // in machine byte order.
        SetGestureType((GestureType)iv[0]);
        SetX(BitConverter.ToSingle(iv, 4));
        SetY(BitConverter.ToSingle(iv, 8));
    }


    private GestureType gestureType;

    public GestureType GetGestureType()
    {
        return this.gestureType;
    }

    internal void SetGestureType(GestureType va)
    {
        this.gestureType = va;
    }


    private float x;

    public float GetX()
    {
        return this.x;
    }

    internal void SetX(float va)
    {
        this.x = va;
    }


    private float y;

    public float GetY()
    {
        return this.y;
    }

    internal void SetY(float va)
    {
        this.y = va;
    }


}
#pragma warning restore 1591
