/*
 * Static geometry helpers for arrows: GetPos predicts a ballistic position and GetDir derives a
 * heading from two close predictions. The two line methods test whether two segments cross and
 * where their infinite lines meet, so a caller would check with LineSegmentIntersection before
 * asking for the point.
 */
using UnityEngine;

public class ArrowDetector_Methods : MonoBehaviour
{

	public static Vector2 GetPos (Vector2 pos0, Vector2 vel0, float t) 
	{
		// The y term -9.81*2.3*t² equals a constant downward acceleration of 2*9.81*2.3 = 45.126
		// units/s², with no drag.
		return pos0 + vel0 * t + new Vector2 (0, -9.81f * t * t * 2.3f);
	}


	public static Vector3 GetDir (Vector3 pos0, Vector3 vel0, float t) 
	{
		// This is a backward difference over 0.01 s. Vector3 arguments lose z on the way into
		// GetPos, so the result always has z = 0.
		return (GetPos(pos0, vel0, t) - GetPos(pos0, vel0, t-0.01f)).normalized;
	}
	

	public static bool LineSegmentIntersection (Vector2 p1, Vector2 p2, Vector2 p3, Vector2 p4)
     {
         var d = p2 - p1;
         var d1 = p3 - p4;
         var d2 = p1 - p3;
         // Without any division, n1/nd is the crossing parameter along p1→p2 and nd1/nd is the one
         // along p3→p4. Both must lie in [0,1], endpoints included. Example: p1(0,0), p2(2,0),
         // p3(1,-1), p4(1,1) give n1=2, nd1=2 and nd=4, so both are 0.5 and the result is true.
         var n1 = d1.y * d2.x - d1.x * d2.y;
         var nd = d.y * d1.x - d.x * d1.y;
         var nd1 = d.x * d2.y - d.y * d2.x;
         var nabsd = nd;
         var ok = true;        
         // nd is zero for parallel or collinear segments, which count as not crossing even when
         // they overlap.
         if (nd == 0 || nabsd == 0) 
		 {
             ok = false;
         }
		 else 
		 {
             if (nd > 0) 
			 {
                 if (n1 < 0 || n1 > nd) 
				 {
                     ok = false;
                 }
             } 
			 else if (n1 > 0 || n1 < nd) 
			 {
                 ok = false;
             }

             if (ok)
             {
                 if (nabsd > 0) 
				 {
                     if (nd1 < 0 || nd1 > nabsd) 
					 {
                         ok = false;
                     }
                 } 
				 else if (nd1 > 0 || nd1 < nabsd)
                 {
                     ok = false;
                 }
             }
         }

         return ok;
     }


	public static Vector2 LineIntersectionPoint(Vector2 ps1, Vector2 pe1, Vector2 ps2, Vector2 pe2) 
	{
         // Get A,B,C of first line - points : ps1 to pe1
         float A1 = pe1.y-ps1.y;
         float B1 = ps1.x-pe1.x;
         float C1 = A1*ps1.x+B1*ps1.y;

         // Get A,B,C of second line - points : ps2 to pe2
         float A2 = pe2.y-ps2.y;
         float B2 = ps2.x-pe2.x;
         float C2 = A2 * ps2.x+B2 * ps2.y;

         // Get delta and check if the lines are parallel
         float delta = A1 * B2 - A2 * B1;
         // This is an exact zero test, so nearly parallel lines pass it and return very distant
         // points.
         if(delta == 0)
		 { 
             throw new System.Exception("Lines are parallel");
		 }

         // now return the Vector2 intersection point
         return new Vector2((B2*C1 - B1*C2)/delta, (A1*C2 - A2*C1)/delta);
     }



}
