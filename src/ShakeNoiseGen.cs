/*
 * Builds a 2D shake offset from layered Perlin noise, scaled by a slower burst noise and by the
 * amplitude.
 */
using UnityEngine;

public static class ShakeNoiseGen
{
  public static Vector2 Shake2D(float amplitude, float frequency, int octaves, float persistance, float lacunarity, float burstFrequency, int burstContrast, float time)
  {
    float tx = 0.0f, ty = 0.0f;
    float frc = 1.0f; 
    float freq = frequency;
    float max = 0.0f;

    // A higher burstFrequency shrinks the divisor and speeds up the bursts, and raising the result
    // to burstContrast makes the quiet spells deeper.
    float t = time / (1.0f - burstFrequency);
    float burstFac = Mathf.PerlinNoise(t, t);
    burstFac = Mathf.Pow(burstFac, burstContrast);

    for (int i = 0; i < octaves; i++)
    {
      float ht = time / (1.0f - freq) / 10.0f;
  
      float nx = Mathf.PerlinNoise(ht, 0.5f);
      float ny = Mathf.PerlinNoise(0.5f, ht);

      nx = (nx + 0.0352f) * 2.0f - 1.0f;
      ny = (ny + 0.0345f) * 2.0f - 1.0f;
   
      tx += nx * frc;
      ty += ny * frc;
      // Summing the weights lets the layers be averaged: two octaves at persistance 0.2 weigh 1
      // and 0.2, so the totals are divided by 1.2.
      max += frc;
   
      frc *= persistance;
      freq *= lacunarity;
   }

    tx *= burstFac;
    ty *= burstFac;
    tx /= max;
    ty /= max;
    tx *= amplitude; 
    ty *= amplitude;
  
    return new Vector2(tx, ty);
  }
}
