/*
 * Static helpers for gameplay math, shot-obstacle checks, angles, sound levels and time
 * formatting. AreShotObstacles and TimeSpanStr reuse shared static buffers: a ten-slot hit array
 * and one string builder. The plane-distance helpers measure only in the XZ plane and ignore
 * height.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using SailShips;
using UnityEngine;
using UnityEngine.EventSystems;
using Warship.Runtime.Entity.Plain;
using Debug = UnityEngine.Debug;
using Random = UnityEngine.Random;
using Ray = UnityEngine.Ray;

public static class Utils
{
    /// <summary>
    /// RaycastNonAlloc fills at most these ten slots, so any hits beyond the tenth are not
    /// examined.
    /// </summary>
    private static RaycastHit[] _shotObstacleHits = new RaycastHit[10];
    private static ArabicToRomanConverter _converter = new ArabicToRomanConverter();


    private class DistanceHitComparer : IComparer
    {
        public int Compare(object x, object y)
        {
            // Orders hits by ascending distance. The casts unbox, so only RaycastHit values can be
            // compared.
            return ((RaycastHit) x).distance.CompareTo(((RaycastHit) y).distance);
        }
    }

    private static readonly DistanceHitComparer distanceHitComparer = new DistanceHitComparer();

    public static float DistSquared(Vector2 a, Vector2 b)
    {
        float dx = b.x - a.x;
        // The difference is taken in the opposite order to dx, which makes no difference once
        // squared.
        float dz = a.y - b.y;
        return dx * dx + dz * dz;
    }

    public static float Angle360(Vector2 from, Vector2 to, Vector2 right)
    {
        float angle = Vector2.Angle(from, to);
        // Extends the unsigned angle to 0–360 using the side of right. With from (0,1) and right
        // (1,0): to (1,0) gives 90, and to (-1,0) gives 270, because it lies more than 90 degrees
        // from right.
        return Vector2.Angle(right, to) > 90f ? 360f - angle : angle;
    }

    public static Vector3 DispersePoint(Vector3 src, Vector3 dst, CannonballType type)
    {
        // The radius grows with distance: 100 units at a dispersion of 0.05 gives 5. The offset is
        // applied in XZ and keeps dst.y.
        float dispersionRadius = (dst - src).magnitude * App.Backend.GetDispersion(type);
        var v = Random.insideUnitCircle * dispersionRadius;
        return new Vector3(dst.x + v.x, dst.y, dst.z+v.y);
    }

    public static bool AreShotObstacles(Ship me, Ship enemy)
    {
        // The ray starts 7 units above the shooter and points along the full 3D offset. Its length
        // is the horizontal distance only.
        int hitsLen = Physics.RaycastNonAlloc(me.transform.position + Vector3.up * 7,
            enemy.transform.position - me.transform.position, _shotObstacleHits,
            Vector2.Distance(me.transform.position.GetXZ(), enemy.transform.position.GetXZ()));
        bool value = false;
        for (int i = 0; i < hitsLen; i++)
        {
            var hit = _shotObstacleHits[i];
            // A hit on a child collider is resolved to the object that owns the rigidbody.
            GameObject hitObj = hit.rigidbody != null ? hit.rigidbody.gameObject : hit.collider.gameObject;
            if (hitObj.layer == 9)
            {
                value = true;
                break;
            }

            ShipCollider shipCollider = hitObj.GetComponent<ShipCollider>();
            // A non-enemy ship in the line of fire counts as an obstacle, as does anything on
            // layer 9. Enemy ships do not. Hits are not sorted, so any listed hit can decide the
            // result.
            if (shipCollider != null && !App.PlayersHolder.AreEnemies(me.PlayerId, shipCollider.Ship.PlayerId))
            {
                value = true;
                break;
            }
        }

        return value;
    }

    public static string GetRankText(int rank)
    {
        return _converter.Convert(rank);
    }

    public static float Drop3(float val)
    {
        // Rounds to three decimals: 1.23456 gives 1.235.
        return Mathf.Round(val * 1000) / 1000;
    }

    public static void SortHitsByDistance(RaycastHit[] hits, int length)
    {
        // Sorts only the first length entries, in place.
        Array.Sort(hits, 0, length, distanceHitComparer);
    }

    public static Vector3 GetDragWorldPos(RectTransform transform, PointerEventData eventData)
    {
        RectTransformUtility.ScreenPointToWorldPointInRectangle(transform, eventData.position, eventData.pressEventCamera,
            out Vector3 result);
        return result;
    }

    public static float RandomAngle()
    {
        // The int overload returns a whole number from 0 to 359.
        return Random.Range(0, 360);
    }

    public static Vector2 CirclePoint(Vector2 center, float radius, float angle)
    {
        // The angle is in degrees, with 0 pointing along +y and 90 along +x. With center (0,0),
        // radius 2 and angle 90, the result is (2,0).
        return (new Vector2(center.x + radius * Mathf.Sin(angle * (float) (Math.PI / 180)),
            center.y + radius * Mathf.Cos(angle * (float) (Math.PI / 180))));
    }

    public static float ClampAngle(float angle)
    {
        // Rounded to three decimals first. Above 360 whole turns are removed: 370 gives 10, 720
        // gives 0; exactly 360 is kept. Below 0 whole turns are added: -10 gives 350.
        angle = Drop3(angle);
        if (angle < 0)
            return angle + 360 * (int) (-angle / 360 + 1);
        if (angle > 360)
            return angle - 360 * (int) (angle / 360);
        return angle;
    }

    public static float ClampAngle(float angle, float min, float max)
    {
        // Clamps into [min, max] first, then wraps the clamped value.
        return ClampAngle(Mathf.Clamp(angle, min, max));
    }

    public static float WrapAngle(float angle)
    {
        // Shifts by only one turn, so it maps values within one turn of the range: 270 gives -90,
        // and -200 gives 160.
        if (angle > 180)
        {
            angle -= 360;
        }
        else if (angle < -180)
        {
            angle += 360;
        }

        return angle;
    }

    public static double SecondsNow()
    {
        // Seconds elapsed since DateTime.MinValue, based on the local clock. The difference
        // between two calls gives elapsed seconds.
        return DateTime.Now.Subtract(DateTime.MinValue).TotalSeconds;
    }

    public static bool PlaneDistCloser(Vector3 a, Vector3 b, float dist)
    {
        float dx = b.x - a.x;
        float dz = a.z - b.z;
        // The comparison is strict, so a point at exactly dist counts as farther.
        return dx * dx + dz * dz < dist * dist;
    }

    public static bool PlaneDistFarther(Vector3 a, Vector3 b, float dist){
        return !PlaneDistCloser(a, b, dist);
    }

    public static float PlaneDistSquared(Vector3 a, Vector3 b)
    {
        float dx = b.x - a.x;
        float dz = a.z - b.z;
        return dx * dx + dz * dz;
    }

    public static float SoundLinearToDecibel(float linear)
    {
        linear = Mathf.Clamp01(linear);
        // 0.5 gives about -6.02 dB. Zero, after clamping, returns the -144 floor in place of
        // negative infinity.
        return linear > 0 ? 20 * Mathf.Log10(linear) : -144f;
    }

    public static float SoundDecibelToLinear(float dB)
    {
        // The inverse of the conversion above, with no clamping: -6.02 gives about 0.5.
        return Mathf.Pow(10, dB / 20);
    }

    private static StringFast str = new StringFast(32);

    public static string TimeSpanStr(TimeSpan ts)
    {
        // Only the minutes component is written, so hours are dropped: 1 h 5 min 3 s gives "5:03".
        // Seconds below 10 get a leading zero.
        str.S(ts.Minutes).A(":");
        if (ts.Seconds < 10)
            str.A("0");
        return str.A(ts.Seconds).ToString();
    }
}
