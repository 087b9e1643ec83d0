/*
 * Static collision tests between segments, rectangles, squares, circles and points, plus helpers
 * that grow bounding extents. Most tests write their outcome into the shared static resultCollHit
 * and use static scratch vectors. The outcome covers the hit flag, the parameter t along the
 * segment, the contact pos, the normal and the inside/outside flags. A caller must therefore read
 * resultCollHit before the next test, and calls from more than one thread would share that state.
 * Rectangles travel as four-point arrays in the layout GetRectPoints produces, which the point and
 * rect tests index directly.
 */
using UnityEngine;

public sealed class CollHelp
{
  /// <summary>
  /// Seeds the min/max search in GetRectPoints: min starts at +megaNumber and max at -megaNumber,
  /// so the first corner replaces both.
  /// </summary>
  public static float megaNumber = 999999;
  /// <summary>
  /// Serves as √2 in CircleSquareHit, turning a square's half size into its centre-to-corner
  /// distance.
  /// </summary>
  static float squareRootTwo = 1.414f;

  /// <summary>
  /// Scratch vectors reused by every call; whatever a test leaves in them is overwritten by the
  /// next test.
  /// </summary>
  static Vec2 diff = new Vec2();
  static Vec2 hitPoint = new Vec2();
  static Vec2 scrapVec1 = new Vec2();
  static Vec2 scrapVec2 = new Vec2();
  static Vec2 incomingDir = new Vec2();
  public static CollHit resultCollHit = new CollHit();
  public static CollHit finalCollHit = new CollHit();
  public static CollHit combinedCollHit = new CollHit();

  /// <summary>
  /// The static point arrays start with null elements, and this constructor fills them. A CollHelp
  /// must be constructed before GetRectPoints into rectPtsA, the BuildRectPts helpers or
  /// CircleSquareHit use those arrays.
  /// </summary>
  public CollHelp()
  {
    for (int i = 0; i < rectPtsA.Length; i++)
    {
      rectPtsA[i] = new Vec2(0, 0);
      rectPtsB[i] = new Vec2(0, 0);
    }

    for (int i = 0; i < lineBoundingPts.Length; i++)
    {
      rectPtsA[i] = new Vec2(0, 0);
      lineBoundingPts[i] = new Vec2(0, 0);
    }
  }

  static Vec2[] rectPtsA = new Vec2[4];
  static Vec2[] rectPtsB = new Vec2[4];
  static Vec2[] lineBoundingPts = new Vec2[2];
  static CollExtents lineExtents = new CollExtents();

  static Vec2 rectDir = new Vec2();
  static Vec2 pointDir = new Vec2();

  public static void GatherCircleExtents(Vec2 pos, float rad, CollExtents extents)
  {
    // Grows extents by the circle's bounding square, whose corners are pos ± (rad, rad). It uses
    // PigGameObj's scratch vectors, not this class's.
    PigGameObj.scrapVec1.set(pos.x + rad, pos.y + rad);
    PigGameObj.scrapVec2.set(pos.x - rad, pos.y - rad);
    GatherPointExtents(PigGameObj.scrapVec1, extents);
    GatherPointExtents(PigGameObj.scrapVec2, extents);
  }

  //parametric line intersection method
  public static float LineLineHitInternal(Vec2 intersectPoint, Vec2 pt1, Vec2 pt2, Vec2 pt3, Vec2 pt4)
  {
    // Store the values for fast access and easy
    // equations-to-code conversion
    float x1 = pt1.x;
    float x2 = pt2.x;
    float x3 = pt3.x;
    float x4 = pt4.x;

    float y1 = pt1.y;
    float y2 = pt2.y;
    float y3 = pt3.y;
    float y4 = pt4.y;

    // -1 is the miss value, which is why callers test t > -1.
    float outt = -1;

    // d,e is the direction of the first segment and g,f that of the second. denom is their 2D
    // cross product, which is zero when the segments are parallel or collinear.
    float d = (x2 - x1);
    float e = (y2 - y1);
    float f = (y4 - y3);
    float g = (x4 - x3);

    float denom = f * d - g * e;

    if (denom == 0.0)
    {
      return outt; // collinear
    }

    float xd = y1 - y3;
    float yd = x1 - x3;

    float denomInverse = 1.0f / denom;

    // numae is the parameter along pt1→pt2 and numbf the one along pt3→pt4; both must lie in 0..1
    // for the segments to cross. Example: (0,0)-(2,0) against (1,-1)-(1,1) gives denom 4, xd 1 and
    // yd -1. That yields numae 0.5 and numbf 0.5, so intersectPoint is (1,0) and 0.5 is returned.
    float numae = (g * xd - f * yd) * denomInverse;

    if (numae < 0 || numae > 1)
    {
      return outt;  // no intersection
    }

    float numbf = (d * xd - e * yd) * denomInverse;

    if (numbf < 0 || numbf > 1)
    {
      return outt;  // no intersection
    }

    outt = numae;
    intersectPoint.x = pt1.x + outt * d;
    intersectPoint.y = pt1.y + outt * e;

    return outt;
  }

  static Vec2 LineNormal(Vec2 pt1, Vec2 pt2, Vec2 pt3, Vec2 pt4)
  {
    // Returns the unit normal of edge pt3–pt4, made by rotating the edge direction to (y, -x) and
    // flipping it so it faces against the travel direction pt1→pt2. The result is the shared diff
    // vector, so callers copy it with set before anything reuses diff.
    diff.set(pt3);
    diff.subtract(pt4);
    incomingDir.set(pt2);
    incomingDir.subtract(pt1);

    diff.normalize();

    float temp = -diff.x;
    diff.x = diff.y;
    diff.y = temp;

    if (Vec2.dot(diff, incomingDir) > 0)
    {
      diff.negate();
    }

    return diff;
  }

  public static bool LineLineHit(Vec2 pt1, Vec2 pt2, Vec2 pt3, Vec2 pt4, bool fullInfo, CollHit collHit)
  {
    float t = 2f;
    bool foundHit = false;

    t = LineLineHitInternal(collHit.pos, pt1, pt2, pt3, pt4);

    // Accepts a crossing only when its t is no greater than collHit.t. collHit.t must therefore be
    // set beforehand, and repeated calls against several edges keep the nearest crossing.
    if (t > -1 && t <= collHit.t)
    {
      foundHit = true;
      collHit.hit = true;
      collHit.t = t;

      collHit.normal.set(LineNormal(pt1, pt2, pt3, pt4));
    }

    return foundHit;
  }

  public static void GatherPointExtents(Vec2 point, CollExtents extents)
  {
    // Only ever widens the extents: a coordinate replaces min or max only when it lies outside
    // them. Extents must start empty or inverted for the first point to set them.
    extents.max.x = (point.x > extents.max.x) ? point.x : extents.max.x;
    extents.min.x = (point.x < extents.min.x) ? point.x : extents.min.x;
    extents.max.y = (point.y > extents.max.y) ? point.y : extents.max.y;
    extents.min.y = (point.y < extents.min.y) ? point.y : extents.min.y;
  }

  public static void GatherLineExtents(Vec2 startPos, Vec2 endPos, CollExtents extents)
  {
    GatherPointExtents(startPos, extents);
    GatherPointExtents(endPos, extents);
  }

  static void BuildRectPtsA(Vec2 min, Vec2 max)
  {
    // Corner order is min, (max.x, min.y), max, then (min.x, max.y).
    rectPtsA[0].set(min);
    rectPtsA[1].set(max.x, min.y);
    rectPtsA[2].set(max);
    rectPtsA[3].set(min.x, max.y);
  }

  static void BuildRectPtsB(Vec2 min, Vec2 max)
  {
    rectPtsB[0].set(min);
    rectPtsB[1].set(max.x, min.y);
    rectPtsB[2].set(max);
    rectPtsB[3].set(min.x, max.y);
  }

  //finds the four vertices of a rect, given the position, half size, and angle
  public static void GetRectPoints(Vec2 otherPos, float otherHalfSizeX, float otherHalfSizeY, float otherAngle, Vec2[] pts)
  {
    // With zero angle the corners run (+x,-y), (+x,+y), (-x,+y), (-x,-y) around otherPos.
    // PointRectHit and RectRectHit read min x from index 3, max x and min y from index 0, and max
    // y from index 1.
    if (otherAngle == 0)
    {
      pts[1].set(otherPos.x + otherHalfSizeX, otherPos.y + otherHalfSizeY);
      pts[0].set(otherPos.x + otherHalfSizeX, otherPos.y - otherHalfSizeY);
      pts[3].set(otherPos.x - otherHalfSizeX, otherPos.y - otherHalfSizeY);
      pts[2].set(otherPos.x - otherHalfSizeX, otherPos.y + otherHalfSizeY);
    }
    else
    {
      // otherAngle is in radians. The rotated corners lie at distance r, the half diagonal, from
      // otherPos, and alternating steps of twice each corner angle walk around them. Example: half
      // sizes 1 and 1 at π/4 give both angles as π/4 and r ≈ 1.414. The corners are then
      // (0,-1.414), (1.414,0), (0,1.414) and (-1.414,0) relative to otherPos.
      float angleFormedFromCenterToCorner = Mathf.Atan2(otherHalfSizeY, otherHalfSizeX);
      float angleFormedFromCenterToOppositeCorner = Mathf.Atan2(otherHalfSizeX, otherHalfSizeY);

      float finalAngle = angleFormedFromCenterToOppositeCorner - otherAngle;

      float r = Vec2.length(otherHalfSizeX, otherHalfSizeY);

      pts[0].set(otherPos.x + r * Mathf.Sin(finalAngle), otherPos.y - r * Mathf.Cos(finalAngle));

      finalAngle += 2 * angleFormedFromCenterToCorner;
      pts[1].set(otherPos.x + r * Mathf.Sin(finalAngle), otherPos.y - r * Mathf.Cos(finalAngle));

      finalAngle += 2 * angleFormedFromCenterToOppositeCorner;
      pts[2].set(otherPos.x + r * Mathf.Sin(finalAngle), otherPos.y - r * Mathf.Cos(finalAngle));

      finalAngle += 2 * angleFormedFromCenterToCorner;
      pts[3].set(otherPos.x + r * Mathf.Sin(finalAngle), otherPos.y - r * Mathf.Cos(finalAngle));

      //make a big cover box

      float minX = megaNumber;
      float minY = megaNumber;
      float maxX = -megaNumber;
      float maxY = -megaNumber;

      for (int i = 0; i < pts.Length; i++)
      {
        if (pts[i].x < minX)
        {
          minX = pts[i].x;
        }

        if (pts[i].y < minY)
        {
          minY = pts[i].y;
        }

        if (pts[i].x > maxX)
        {
          maxX = pts[i].x;
        }

        if (pts[i].y > maxY)
        {
          maxY = pts[i].y;
        }
      }

      // Replaces the rotated corners with their axis-aligned bounding box in the zero-angle
      // layout, so the output is always axis-aligned. In the example above the box spans ±1.414 on
      // both axes.
      pts[3].set(minX, minY);
      pts[0].set(maxX, minY);
      pts[2].set(minX, maxY);
      pts[1].set(maxX, maxY);
    }
  }

  public static bool LineRectHitInternal(Vec2 startPos, Vec2 endPos, Vec2[] testRectPoints)
  {
    bool foundHit = false;
    hitPoint.setZero();
    resultCollHit.Reset();

    int hitLineStart = -1;

    // Tests the segment against all four edges and keeps the crossing with the smallest t,
    // remembering which edge gave it so the normal comes from that edge.
    for (int i = 0; i < 4; i++)
    {
      int next = (i == 3) ? 0 : i + 1;

      float t = LineLineHitInternal(hitPoint, startPos, endPos, testRectPoints[i], testRectPoints[next]);

      if (t > -1 && t <= resultCollHit.t)
      {
        foundHit = true;
        resultCollHit.t = t;
        resultCollHit.pos.set(hitPoint);
        hitLineStart = i;
      }
    }

    if (foundHit)
    {
      resultCollHit.hit = true;
      resultCollHit.startInside |= PointRectHit(startPos, testRectPoints);

      int hitLineNext = (hitLineStart == 3) ? 0 : hitLineStart + 1;

      resultCollHit.normal.set(LineNormal(startPos, endPos, testRectPoints[hitLineStart], testRectPoints[hitLineNext]));
    }
    else
    {
      // With no edge crossed but startPos inside the box, the whole segment lies inside, so t
      // becomes 0 and pos becomes startPos. The containment test is axis-aligned and reads
      // testRectPoints in the GetRectPoints layout.
      foundHit = PointRectHit(startPos, testRectPoints);

      if (foundHit)
      {
        resultCollHit.startInside = true;
        resultCollHit.allInside = true;

        if (resultCollHit.t > 0)
        {
          resultCollHit.t = 0;
          resultCollHit.pos.set(startPos);
        }

        resultCollHit.hit = true;
      }
    }

    return foundHit;
  }

  public static bool LineCircleHit(Vec2 pt1, Vec2 pt2, Vec2 circPoint, float circRad, bool fullInfo)
  {
    return LineCircleHitInternal(pt1, pt2, circPoint, circRad, fullInfo);
  }

  static bool LineCircleHitInternal(Vec2 pt1, Vec2 pt2, Vec2 circPoint, float circRad, bool fullInfo)
  {
    incomingDir.set(pt2);
    incomingDir.subtract(pt1);
    diff.set(circPoint);
    diff.subtract(pt1);

    float diffLength2 = diff.length2();

    float diffDotIncomingDir = Vec2.dot(diff, incomingDir);

    float onLeftFlip = (diffDotIncomingDir > 0) ? -1 : 1;

    float incomingDirLength2 = Vec2.dot(incomingDir, incomingDir);

    // f is the projection of the centre onto the infinite line, as a fraction of pt1→pt2.
    // scrapVec1 keeps that unclamped foot point for the entry calculation, while f clamped to 0..1
    // gives the nearest point on the segment itself.
    float f = diffDotIncomingDir / incomingDirLength2;

    scrapVec1.set(incomingDir);
    scrapVec1.multiply(f);
    scrapVec1.add(pt1);

    if (f < 0)
    {
      f = 0;
    }

    if (f > 1)
    {
      f = 1;
    }

    scrapVec2.set(incomingDir);
    scrapVec2.multiply(f);
    scrapVec2.add(pt1);

    hitPoint.set(circPoint);
    hitPoint.subtract(scrapVec2);

    float hitDistanceSquared = Vec2.dot(hitPoint, hitPoint);

    float circRad2 = circRad * circRad;

    // Touching, with the distance equal to the radius, counts as a hit.
    bool hit = (hitDistanceSquared <= circRad2);

    // Without fullInfo only the hit flag is set.
    resultCollHit.hit = false;

    if (hit)
    {
      resultCollHit.Reset();

      if (fullInfo)
      {
        scrapVec2.set(scrapVec1);
        scrapVec2.subtract(circPoint);

        // h is the distance from the centre to the foot point. innerDist = r·sin(acos(h/r)) =
        // √(r²−h²), half the chord that the infinite line cuts through the circle.
        float theta = Mathf.Acos(scrapVec2.length() / circRad);
        float innerDist = circRad * Mathf.Sin(theta);

        float incomingLength = incomingDir.length();

        incomingDir.normalize();

        // onLeftFlip is -1 when the centre lies ahead of pt1, so the step goes back from the foot
        // to the entry point. If pt1 is already inside the circle it flips to +1, giving the exit
        // point instead.
        if (diffDotIncomingDir > 0)
        {
          onLeftFlip = (Vec2.distanceSquared(pt1, circPoint) < circRad2) ? -onLeftFlip : onLeftFlip;
        }

        incomingDir.multiply(onLeftFlip);
        incomingDir.multiply(innerDist);
        incomingDir.add(scrapVec1);

        scrapVec2.set(incomingDir);
        incomingDir.subtract(pt1);

        // t is the distance from pt1 to that point divided by the segment length. Example: pt1
        // (0,0), pt2 (10,0), centre (5,0), radius 3 give foot (5,0) and innerDist 3. The entry is
        // then (2,0), with t 0.2 and normal (-1,0).
        float t = incomingDir.length() / incomingLength;

        // A point farther along than the t left in resultCollHit does not count, and the method
        // then returns false.
        if (t <= resultCollHit.t)
        {
          if (diffLength2 < circRad2)
          {
            resultCollHit.startInside = true;
          }

          resultCollHit.hit = true;
          resultCollHit.t = t;
          resultCollHit.pos.set(scrapVec2);
          resultCollHit.normal.set(resultCollHit.pos);
          resultCollHit.normal.subtract(circPoint);
          resultCollHit.normal.normalize();
        }
        else hit = false;
      }
      else
      {
        resultCollHit.hit = true;
      }
    }

    return hit;
  }

  public static bool RectRectHit(Vec2 pos, float halfSizeX, float halfSizeY, Vec2[] rectPts)
  {
    // Treats pos ± the half sizes as one box and rectPts, in GetRectPoints layout, as the other.
    // It returns false as soon as they are apart on either axis, and touching edges count as
    // overlap.
    scrapVec1.set(-halfSizeX + pos.x, -halfSizeY + pos.y);
    scrapVec2.set(halfSizeX + pos.x, halfSizeY + pos.y);

    float oLeft = rectPts[0].x;
    float oRight = rectPts[3].x;
    float oTop = rectPts[1].y;
    float oBottom = rectPts[0].y;

    if (rectPts[0].x < scrapVec1.x ||
        rectPts[3].x > scrapVec2.x ||
        rectPts[1].y < scrapVec1.y ||
        rectPts[0].y > scrapVec2.y)
    {
      return false;
    }

    float deltaX = pos.x - (oRight + oLeft) * 0.5f;
    float deltaY = pos.y - (oBottom + oTop) * 0.5f;

    float dist = Vec2.length(deltaX, deltaY);

    // The normal points from pos toward the other box's centre, and pos is moved along it by half
    // of deltaX + deltaY. Only normal, pos and hit are written here.
    resultCollHit.normal.set(-deltaX, -deltaY);

    if (!resultCollHit.normal.isZero())
    {
      resultCollHit.normal.normalize();

      hitPoint.set(resultCollHit.normal);
      hitPoint.multiply((deltaX + deltaY) * 0.5f);
      resultCollHit.pos.set(pos);
      resultCollHit.pos.add(hitPoint);
    }
    else
    {
      resultCollHit.pos.set(pos);
    }

    resultCollHit.hit = true;
    return true;
  }

  public static bool RectCircleHit(Vec2 pos, float halfSizeX, float halfSizeY, float angle, Vec2 otherPos, float otherRad, bool fullInfo)
  {
    // Builds the corners into rectPtsA, using the axis-aligned bounding box when the rectangle is
    // angled, and runs the internal test on them.
    resultCollHit.Reset();

    GetRectPoints(pos, halfSizeX, halfSizeY, angle, rectPtsA);

    return RectCircleHitInternal(pos, halfSizeX, halfSizeY, angle, rectPtsA, otherPos, otherRad, fullInfo);
  }

  public static bool RectCircleHitInternal(Vec2 pos, float halfSizeX, float halfSizeY, float angle, 
                                            Vec2[] vecPtsIn, Vec2 otherPos, float otherRad, bool fullInfo)
    {
      bool foundHit = false;
      hitPoint.set(Vec2.ZERO);

      // Tries the edges in order, and the first one that meets the circle stops the loop.
      for (int i = 0; i < 4; i++)
      {
        int next = (i == 3) ? 0 : i + 1;

        if (LineCircleHitInternal(vecPtsIn[i], vecPtsIn[next], otherPos, otherRad, fullInfo))
        {
          resultCollHit.hit = true;
          foundHit = true;
          break;
        }
      }

      // Runs the centre-inside test when fullInfo is set or no edge hit, which catches a circle
      // lying wholly inside the rectangle. When the centre is outside, fullInfo also checks
      // whether any corner lies in the circle.
      if (fullInfo || !resultCollHit.hit)
      {
        bool pointInside = PointRectHitInternal(otherPos, vecPtsIn);

        if (fullInfo)
        {
          if (pointInside)
          {
            if (Vec2.length2(halfSizeX, halfSizeY) < otherRad)
            {
              resultCollHit.allInside = true;
            }

            resultCollHit.allOutside = !resultCollHit.allInside;
          }
          else
          {
            for (int i = 0; i < 4; i++)
            {
              pointInside |= PointHitCircle(vecPtsIn[i], otherPos, otherRad);
            }

            resultCollHit.allOutside = pointInside;
            resultCollHit.allInside = !resultCollHit.allOutside;
          }
        }

        resultCollHit.hit |= pointInside;
        foundHit |= pointInside;
      }

      return foundHit;
    }

    public static bool CircleSquareHit(Vec2 pos, float rad, Vec2 squarePos, float squareSize, bool fullInfo)
    {
      resultCollHit.hit = false;

      float cDifX = pos.x - squarePos.x;
      float cDifY = pos.y - squarePos.y;

      float dist = Vec2.length(cDifX, cDifY);
      // squareSize is a half size, and testSize is the centre-to-corner distance, so centres
      // farther apart than rad + testSize cannot touch. Example: half size 10 and radius 5 give
      // testSize ≈ 14.14, so a distance of 20 is rejected.
      float testSize = squareRootTwo * squareSize;

      if (dist < rad + testSize)
      {
        resultCollHit.Reset();
        bool lineHit = false;

        // Within rad + squareSize the circle reaches the square's inscribed circle and counts as a
        // hit without edge tests. Between the two limits, the left, bottom, right and top edges
        // are tried until one hits. With the numbers above, a distance of 12 hits directly and 18
        // goes to the edge tests.
        if (dist > rad + squareSize)
        {
          //first test the left 1/2 or the square
          lineBoundingPts[0].set(squarePos);
          lineBoundingPts[0].x -= squareSize;
          lineBoundingPts[0].y += squareSize;
          lineBoundingPts[1].set(squarePos);
          lineBoundingPts[1].x -= squareSize;
          lineBoundingPts[1].y -= squareSize;

          lineHit |= LineCircleHit(lineBoundingPts[0], lineBoundingPts[1], pos, rad, fullInfo);

          if (lineHit == false)
          {
            //next up, bottom 1/2
            lineBoundingPts[0].set(squarePos);
            lineBoundingPts[0].x -= squareSize;
            lineBoundingPts[0].y -= squareSize;
            lineBoundingPts[1].set(squarePos);
            lineBoundingPts[1].x += squareSize;
            lineBoundingPts[1].y -= squareSize;

            lineHit |= LineCircleHit(lineBoundingPts[0], lineBoundingPts[1], pos, rad, fullInfo);
          }

          if (lineHit == false)
          {
            //next up, right 1/2
            lineBoundingPts[0].set(squarePos);
            lineBoundingPts[0].x += squareSize;
            lineBoundingPts[0].y -= squareSize;
            lineBoundingPts[1].set(squarePos);
            lineBoundingPts[1].x += squareSize;
            lineBoundingPts[1].y += squareSize;

            lineHit |= LineCircleHit(lineBoundingPts[0], lineBoundingPts[1], pos, rad, fullInfo);
          }

          if (lineHit == false)
          {
            //top 1/2
            lineBoundingPts[0].set(squarePos);
            lineBoundingPts[0].x += squareSize;
            lineBoundingPts[0].y += squareSize;
            lineBoundingPts[1].set(squarePos);
            lineBoundingPts[1].x -= squareSize;
            lineBoundingPts[1].y += squareSize;

            lineHit |= LineCircleHit(lineBoundingPts[0], lineBoundingPts[1], pos, rad, fullInfo);
          }
        }
        else
        {
          lineHit = true;
        }

        if (lineHit)
        {
          if (fullInfo)
          {
            //set up all the fullInfo stuff for the test here

            if (dist + rad < testSize)
            {
              resultCollHit.allInside = true;
              resultCollHit.allOutside = !resultCollHit.allInside;
            }
            else if (dist + testSize < rad)
            {
              resultCollHit.allOutside = true;
              resultCollHit.allInside = !resultCollHit.allOutside;
            }

            // The normal points from pos toward the square centre, and pos is placed on the
            // circle's rim along it.
            resultCollHit.normal.set(-cDifX,-cDifY); //set the normal

            if (!resultCollHit.normal.isZero())
            {
              resultCollHit.normal.normalize();

              hitPoint.set(resultCollHit.normal);
              hitPoint.multiply(rad);
              resultCollHit.pos.set(pos);
              resultCollHit.pos.add(hitPoint);
            }
            else
            {
              resultCollHit.pos.set(pos);
            }
          }

          resultCollHit.hit = true;
          return true;
        }
      }

      return false;
    }

    public static bool CircleCircleHit(Vec2 pos, float rad, Vec2 otherPos, float otherRad, bool fullInfo)
    {
      resultCollHit.hit = false;

      float cDifX = pos.x - otherPos.x;
      float cDifY = pos.y - otherPos.y;

      float dist = Vec2.length(cDifX, cDifY);

      // Overlap requires dist < rad + otherRad, strictly. Example: (0,0) with r 2 against (3,0)
      // with r 2 gives dist 3 < 4, a normal of (1,0) and pos (2,0).
      if (dist < rad + otherRad)
      {
        resultCollHit.Reset();

        if (fullInfo)
        {
          //set up all the fullInfo stuff for the test here
          if (dist + rad < otherRad)
          {
            resultCollHit.allInside = true;
            resultCollHit.allOutside = !resultCollHit.allInside;
          }
          else if (dist + otherRad < rad)
          {
            resultCollHit.allOutside = true;
            resultCollHit.allInside = !resultCollHit.allOutside;
          }

          if (dist < rad)
          {
            resultCollHit.startInside = true;
          }

          if (dist < otherRad)
          {
            resultCollHit.startInside2 = true;
          }

          resultCollHit.normal.set(-cDifX,-cDifY); //set the normal

          if (!resultCollHit.normal.isZero())
          {
            resultCollHit.normal.normalize();

            hitPoint.set(resultCollHit.normal);
            hitPoint.multiply(rad);
            resultCollHit.pos.set(pos);
            resultCollHit.pos.add(hitPoint);
          }
          else
          {
            resultCollHit.pos.set(pos);
          }
        }

        resultCollHit.hit = true;
        return true;
      }

      return false;
    }

    /// <summary>
    /// The test is distSquared &lt; (r1 + r2)^2, so it accepts the same overlap as
    /// CircleCircleHit.
    /// </summary>
    public static bool CircleCircleSquaredLengthHit(Vec2 pos, float radSquared, float rad, Vec2 otherPos, float otherRadSquared, bool fullInfo)
    {
      resultCollHit.hit = false;

      float cDifX = pos.x - otherPos.x;
      float cDifY = pos.y - otherPos.y;

      float distSquared = Vec2.length2(cDifX, cDifY);

      // This is (r1 + r2)² expanded as r1² + r2² + 2·r1·r2, with r2 recovered as √otherRadSquared.
      // For example, r1 2 and r2 3 give 4 + 9 + 12 = 25.
      if (distSquared < radSquared + otherRadSquared + 2f * rad * Mathf.Sqrt(otherRadSquared))
      {
        resultCollHit.Reset();

        if (fullInfo)
        {
          //set up all the fullInfo stuff for the test here
          if (distSquared + radSquared < otherRadSquared)
          {
            resultCollHit.allInside = true;
            resultCollHit.allOutside = !resultCollHit.allInside;
          }
          else if (distSquared + otherRadSquared < radSquared)
          {
            resultCollHit.allOutside = true;
            resultCollHit.allInside = !resultCollHit.allOutside;
          }

          resultCollHit.normal.set(-cDifX,-cDifY); //set the normal

          if (!resultCollHit.normal.isZero())
          {
            resultCollHit.normal.normalize();

            hitPoint.set(resultCollHit.normal);
            hitPoint.multiply(rad);
            resultCollHit.pos.set(pos);
            resultCollHit.pos.add(hitPoint);
          }
          else
          {
            resultCollHit.pos.set(pos);
          }
        }

        resultCollHit.hit = true;
        return true;
      }

      return false;
    }

    public static bool PointRectHit(Vec2 point, Vec2 pos, Vec2 halfSize, CollHit collHit)
    {
      // Inclusive test against the axis-aligned box pos ± halfSize. collHit.hit is set on a hit
      // and left alone on a miss.
      if (point.x >= -halfSize.x + pos.x && point.x <= halfSize.x + pos.x &&
          point.y >= -halfSize.y + pos.y && point.y <= halfSize.y + pos.y)
      {
        collHit.hit = true;
        return true;
      }

      return false;
    }

    public static bool PointRectHit(Vec2 point, Vec2[] rectPts)
    {
      // Inclusive test using the GetRectPoints layout: x must lie between pts[3].x and pts[0].x,
      // and y between pts[0].y and pts[1].y.
      if (point.x >= rectPts[3].x &&
          point.x <= rectPts[0].x &&
          point.y >= rectPts[0].y &&
          point.y <= rectPts[1].y)
      {
        return true;
      }

      return false;
    }

    public static bool PointHitCircle(Vec2 testPoint, Vec2 circPoint, float rad)
    {
      diff.set(testPoint);
      diff.subtract(circPoint);

      // Compares squared distances, so no square root is needed, and a point on the rim counts.
      return (diff.length2() <= rad * rad);
    }

    static bool PointRectHitInternal(Vec2 testPoint, Vec2[] pts)
    {
      // For each edge, the point must lie strictly ahead of the edge's start along that edge,
      // giving a positive dot product. Across the four edges of a rectangle this pins the point
      // strictly between each pair of opposite sides, so border points count as outside. It works
      // at any rotation, unlike PointRectHit.
      bool withinPts = true;

      for (int i = 0; i < 4; i++)
      {
        int next = (i == 3) ? 0 : i + 1;

        rectDir.set(pts[next]);
        rectDir.subtract(pts[i]);
        pointDir.set(testPoint);
        pointDir.subtract(pts[i]);
        if (Vec2.dot(rectDir, pointDir) <= 0)
        {
          withinPts = false;
          break;
        }
      }

      return withinPts;
    }
}
