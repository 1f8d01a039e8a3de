using System;
using UnityEngine.Rendering;

/// <summary>
/// Serializable copy of one light probe's L2 spherical harmonics: 9 coefficients for each of the
/// red, green and blue channels, stored channel by channel.
/// </summary>
[Serializable]
public class SH2
{
    private const int CoefficientsPerChannel = 9;
    private const int Channels = 3;

    public float[] coefficients = new float[Channels * CoefficientsPerChannel];

    public SH2 Duplicate()
    {
        var copy = new SH2();
        copy.coefficients = (float[])coefficients.Clone();
        return copy;
    }

    public SphericalHarmonicsL2 ToSphericalHarmonicsL2()
    {
        var sh = new SphericalHarmonicsL2();
        for (int rgb = 0; rgb < Channels; rgb++)
        {
            for (int i = 0; i < CoefficientsPerChannel; i++)
            {
                sh[rgb, i] = coefficients[rgb * CoefficientsPerChannel + i];
            }
        }
        return sh;
    }
}
