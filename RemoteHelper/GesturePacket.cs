#pragma warning disable 1591

using System;
using RemoteHelper.Data;

internal sealed class GesturePacket
{
    public GesturePacket(byte[] bytes)
    {
        // Packets shorter than 12 bytes leave every field at its default.
        if (bytes.Length < 12) return;

        // Byte 0 is the gesture type; bytes 1-3 are skipped; X and Y are floats at offsets 4 and 8
        // in machine byte order.
        SetGestureType((GestureType)bytes[0]);
        SetX(BitConverter.ToSingle(bytes, 4));
        SetY(BitConverter.ToSingle(bytes, 8));
    }


    private GestureType gestureType;

    public GestureType GetGestureType()
    {
        return this.gestureType;
    }

    internal void SetGestureType(GestureType value)
    {
        this.gestureType = value;
    }


    private float x;

    public float GetX()
    {
        return this.x;
    }

    internal void SetX(float value)
    {
        this.x = value;
    }


    private float y;

    public float GetY()
    {
        return this.y;
    }

    internal void SetY(float value)
    {
        this.y = value;
    }


}
#pragma warning restore 1591
