using UnityEngine;
using System;
using System.Collections.Generic;

// ------
// GameEngine
// (MonoBehavior)
// ------
public partial class GameEngine : CoreSystem
{
    // ------
    // Update
    // ------
    private void Update()
    {
        // don't update game when it's paused
        if (Time.timeScale == 0)
            return;

        // normalize your delta time with the idea of 0.0166666 being "one", most of the time
        // there should be little difference. An easier way of thinking about it is:  approx 1/60 of a second 
        float d = (Time.unscaledDeltaTime / 0.016666668f);

        // adjust for time scale (unscaledDeltaTime is not adjusted)
        d *= Time.timeScale;

        // if buggy has been destroyed, we can't run the game at all
        if (gObj_moonBuggy == null)
            return;

        // without a buggy reference there is nothing to update
        if (mbMoonBuggy == null)
            return;

        // advance game step count
        currentGhostRecordingSnapshotID++;

        // set indestructible state of buggy
        mbMoonBuggy.indestructible = indestructibleBuggy;

        // The zone is recomputed from buggy x every frame; the gate unlock check further down
        // depends on it.
        currentZone = getZoneForX(mbMoonBuggy.transform.position.x);

        // do prevent rapid explosion timer
        rapidExplosionPreventionBuffer -= d;
        // The countdown stops at zero instead of going negative while nothing resets it.
        if (rapidExplosionPreventionBuffer < 0f)
        {
            rapidExplosionPreventionBuffer = 0f;
        }

        // play back the recorded ghost
        if (lastRecording != null && ghostPlaybackIndex < lastRecording.Count - numValsInRecSeg * 2)
        {
            // time delta since last update
            float td = Time.time - lastPlaybackTimeStamp;

            // Time.time is scaled time, so td stretches and shrinks with Time.timeScale.
            lastPlaybackTimeStamp = Time.time;

            // geneate the ghost car if it doesn't exist yet
            if (ghostCar == null)
            {
                // Zones 0..8 pick the stored ghost vehicle ID. Any other zone logs and leaves gvid
                // at 0.
                int gvid = 0;
                switch (LocalStorage.zoneSelected)
                {
                    case 0:
                        gvid = buggyGhostTypeID_zone1;
                        break;
                    case 1:
                        gvid = buggyGhostTypeID_zone2;
                        break;
                    case 2:
                        gvid = buggyGhostTypeID_zone3;
                        break;
                    case 3:
                        gvid = buggyGhostTypeID_zone4;
                        break;
                    case 4:
                        gvid = buggyGhostTypeID_zone5;
                        break;
                    case 5:
                        gvid = buggyGhostTypeID_zone6;
                        break;
                    case 6:
                        gvid = buggyGhostTypeID_zone7;
                        break;
                    case 7:
                        gvid = buggyGhostTypeID_zone8;
                        break;
                    case 8:
                        gvid = buggyGhostTypeID_zone9;
                        break;
                    default:
                        Debug.Log("### ERROR: bad zone: " + LocalStorage.zoneSelected);
                        break;
                }


                // pick the right prefab for ghost type ID
                Transform ghostPrefabToUse = prefab_ghostCar_rover;
                // Vehicle IDs 0..3 pick a prefab. Any other ID logs and keeps the rover default.
                switch (gvid)
                {
                    case 0:
                        ghostPrefabToUse = prefab_ghostCar_rover;
                        break;
                    case 1:
                        ghostPrefabToUse = prefab_ghostCar_vel;
                        break;
                    case 2:
                        ghostPrefabToUse = prefab_ghostCar_assault;
                        break;
                    case 3:
                        ghostPrefabToUse = prefab_ghostCar_del;
                        break;
                    default:
                        Debug.Log("### ERROR: bad buggy ID: " + gvid);
                        break;
                }




                // The recording is a flat float list. Entries 0 and 1 are the first segment's x
                // and y, so the ghost spawns there.
                Transform t = (Transform)Transform.Instantiate(ghostPrefabToUse, new Vector3(lastRecording[0], lastRecording[1], 0), Quaternion.identity);
                ghostCar = t.gameObject.GetComponent<GE_GhostCar>();
            }

            // gO is the blend fraction from the current segment toward the next one.
            float gO = 0f;

            // increase play head slowly
            playbackTimeAccumulate += td;

            // get how long this segment is supposed to play for (in seconds)
            float playbackTime = lastRecording[ghostPlaybackIndex + numValsInRecSeg + timeOXInRecSeg];
            // The segment after the current one starts numValsInRecSeg floats further on.
            int nextSegID = ghostPlaybackIndex + numValsInRecSeg;

            // if we've played long enough, move to next segment
            if (playbackTimeAccumulate >= playbackTime)
            {
                // Overshoot is carried into the next segment. Example: a 0.10s segment with 0.13s
                // accumulated carries 0.03s. If the next segment is 0.20s, gO = 0.15.
                float remainingTime = playbackTimeAccumulate - playbackTime;

                // The index advances by at most one segment per frame. If the overshoot is longer
                // than the next segment too, gO goes past 1 for that frame.
                ghostPlaybackIndex += numValsInRecSeg;
                nextSegID += numValsInRecSeg;

                // get new segment data (just in case we're done with this segment)
                playbackTime = lastRecording[ghostPlaybackIndex + numValsInRecSeg + timeOXInRecSeg];

                // player head should spill over, don't want it to get stuck
                gO = remainingTime / playbackTime;
                // The accumulator restarts from the carried overshoot, not from zero, so no time
                // is lost.
                playbackTimeAccumulate = remainingTime;
            }
            else
            {
                // otherwise, move play head on current segment
                gO = playbackTimeAccumulate / playbackTime;
            }


            // now update ghost to new position --
            float gX = lastRecording[ghostPlaybackIndex];
            // Each segment stores x at +0, y at +1 and rotation in degrees at +2.
            float gY = lastRecording[ghostPlaybackIndex + 1];

            // Rotation is converted to radians for the shortest-angle helper and converted back
            // before it is applied.
            float gR = MathLib.degreesToRadians(lastRecording[ghostPlaybackIndex + 2]);

            // if not the last segment (which has no follow up), blend
            if (ghostPlaybackIndex < lastRecording.Count - numValsInRecSeg)
            {
                // Linear blend from this segment's x toward the next. Example: 10 -> 14 with gO
                // 0.25 gives 11.
                gX += (lastRecording[nextSegID] - lastRecording[ghostPlaybackIndex]) * gO;
                gY += (lastRecording[nextSegID + 1] - lastRecording[ghostPlaybackIndex + 1]) * gO;

                // The shortest angle difference keeps a blend across the wrap (for example 350° to
                // 10°) from sweeping the long way round.
                float gRm = MathLib.degreesToRadians(lastRecording[nextSegID + 2]);
                gR -= MathLib.getShortestAngleDiff(gR, gRm) * gO;
            }


            // The ghost sits at z 0.1 instead of the z 0 plane the buggy spawns on.
            ghostCar.transform.position = new Vector3(gX, gY, 0.1f);
            ghostCar.transform.rotation = Quaternion.Euler(0f, 0f, MathLib.radiansToDegrees(gR));
        }


        // check all the track colliders, relocate them as needed
        float relocateDist = segnum * segLen;
        // relocateDist is the span of the whole collider pool. A piece more than a quarter span
        // (+2) away from the buggy jumps one full span to the other side. Example: segnum 8,
        // segLen 10 gives span 80 and threshold 22.
        foreach (TrackSegmentCollider trkCol in trackColliderPieces) {

            // One counter is shared by both loops, so a piece moves at most 11 times per frame. A
            // large jump in buggy x catches up over several frames.
            int loopLimitOverrun = 0;
            while (trkCol.transform.position.x > gObj_moonBuggy.transform.position.x + relocateDist/4f+2f) {
                trkCol.transform.position = new Vector3(
                    trkCol.transform.position.x - relocateDist,
                    trkCol.transform.position.y,
                    trkCol.transform.position.z
                    );

                // The collider shape is rebuilt for its new x after each jump.
                setTrackSegTransformsAtX(trkCol.transform.position.x, trkCol);

                loopLimitOverrun++;
                if (loopLimitOverrun > 10)
                    break;
            }


             // This is the mirror case: pieces too far behind move forward by one span.
             while (trkCol.transform.position.x < gObj_moonBuggy.transform.position.x - relocateDist / 4f - 2f) {
                trkCol.transform.position = new Vector3(
                    trkCol.transform.position.x + relocateDist,
                    trkCol.transform.position.y,
                    trkCol.transform.position.z
                    );

                setTrackSegTransformsAtX(trkCol.transform.position.x, trkCol);    

                loopLimitOverrun++;
                if (loopLimitOverrun > 10)
                    break;
            }
         }




        // generate the "infinite" background ground
        // always keep four in play...

        // iterate the engine frame
        engineFrameID++;
        // The ID wraps before it overflows. Scenery, ground and mountains are all compared by
        // equality with this frame's ID, so a wrap doesn't strand them.
        if (engineFrameID == int.MaxValue)
        {
            engineFrameID = 0;
        }




        ///////
        /// Ground behind the track
        /// 
        int neededGround = 4;
        // Ground slabs sit at multiples of 290. The int cast truncates toward zero, so x = 700
        // gives 580 and slots 290, 580, 870, 1160. x = -100 gives 0 and slots -290, 0, 290, 580.
        float gS = 290f;

        int[] neededGroundLocations = new int[] {
            (((int)(mbMoonBuggy.transform.position.x / gS)) * ((int)gS)) - ((int)gS),
            (((int)(mbMoonBuggy.transform.position.x / gS)) * ((int)gS)) - ((int)gS) + ((int)gS),
            (((int)(mbMoonBuggy.transform.position.x / gS)) * ((int)gS)) - ((int)gS) + ((int)gS * 2),
            (((int)(mbMoonBuggy.transform.position.x / gS)) * ((int)gS)) - ((int)gS) + ((int)gS * 3)
        };


         // Every slab found in a needed slot is stamped with this frame's ID. Missing slots get a
         // new slab.
         for (int i = 0; i < neededGround; i++)
        {
            bool hasGround = false;
            foreach (GE_SceneryObj ground in bgGround)
            {
                // The match is on the int-truncated x, so a slab must sit on the exact integer
                // slot position to be reused.
                if ((int)ground.transform.position.x == neededGroundLocations[i])
                {
                    hasGround = true;
                    ground.neededFrameID = engineFrameID;
                }
            }

            if (!hasGround)
            {
                // The new slab is stamped immediately, just like a reused one.
                GE_SceneryObj g = createGroundSlabAtLocation(neededGroundLocations[i]);
                g.neededFrameID = engineFrameID;
            }
        }



        // kill any older background objects that aren't needed
        // first, build a list, then remove them (so we don't modify the collection while iterating it)
        List<GE_SceneryObj> groundRemoval = new List<GE_SceneryObj>();
        foreach (GE_SceneryObj ground in bgGround)
        {
            // Any slab not stamped this frame is outside the four slots and gets culled.
            if (ground.neededFrameID != engineFrameID)
                groundRemoval.Add(ground);
        }


        // and do removals
        foreach (GE_SceneryObj ground in groundRemoval)
        {
            bgGround.Remove(ground);
            Destroy(ground.gameObject);
        }


        // clear out the shared remove list
        genericRemoval.Clear();






        ///////
        /// BG Mountains

        int neededBG = 5;
        // Mountains are 410 apart, with five slots from one behind to three ahead. Example: x =
        // 1000 gives 820, so slots are 410, 820, 1230, 1640, 2050.
        float bgX = 410f;
        int[] neededBGLocations = new int[] {
            (((int)(mbMoonBuggy.transform.position.x / bgX)) * ((int)bgX)) - ((int)bgX),
            (((int)(mbMoonBuggy.transform.position.x / bgX)) * ((int)bgX)) - ((int)bgX) + ((int)bgX),
            (((int)(mbMoonBuggy.transform.position.x / bgX)) * ((int)bgX)) - ((int)bgX) + ((int)bgX * 2),
            (((int)(mbMoonBuggy.transform.position.x / bgX)) * ((int)bgX)) - ((int)bgX) + ((int)bgX * 3),
            (((int)(mbMoonBuggy.transform.position.x / bgX)) * ((int)bgX)) - ((int)bgX) + ((int)bgX * 4)
        };


         // This uses the same stamp-or-create pass as the ground slabs.
         for (int i = 0; i < neededBG; i++)
        {
            bool hasBG = false;
            foreach (GE_SceneryObj bg in bgMountains)
            {
                if ((int)bg.transform.position.x == neededBGLocations[i])
                {
                    hasBG = true;
                    bg.neededFrameID = engineFrameID;
                }
            }

            if (!hasBG)
            {
                GE_SceneryObj g = createBGMountainAtLocation(neededBGLocations[i]);
                g.neededFrameID = engineFrameID;
            }
        }



        // kill any older background objects that aren't needed
        // first, build a list, then remove them (so we don't modify the collection while iterating it)
        List<GE_SceneryObj> mountainRemoval = new List<GE_SceneryObj>();
        foreach (GE_SceneryObj bg in bgMountains)
        {
            // Mountains not stamped this frame are stale.
            if (bg.neededFrameID != engineFrameID)
                mountainRemoval.Add(bg);
        }


        // and do removals
        foreach (GE_SceneryObj bg in mountainRemoval)
        {
            bgMountains.Remove(bg);
            Destroy(bg.gameObject);
        }


        // clear out the shared remove list
        genericRemoval.Clear();





        ///////
        /// OBJECTS
        /// 

        // first, express buggy X in terms of scenery ID (after 0)
        int sceneryBuggyStartID = (int)((gObj_moonBuggy.transform.position.x) / bgScenerySpacing);
        // The float copy keeps the world-position math below in float.
        float sceneryBuggyStartID_float = sceneryBuggyStartID;

        // express buggyStartID in terms of the 256 scenery... basically % 256 (for indexer)
        int sceneryIndexStart = sceneryBuggyStartID;
        // The window covers numBackGroundSceneryPieces consecutive scenery IDs, starting at the
        // buggy's ID.
        int sceneryIndexEnd = sceneryBuggyStartID + numBackGroundSceneryPieces;

        // C# % keeps the sign of the dividend, so negative IDs give negative remainders. Adding
        // 256 folds them into 0..255. Example: -3 % 256 = -3, which becomes 253.
        sceneryIndexStart %= 256;
        if (sceneryIndexStart < 0) sceneryIndexStart += 256;

        sceneryIndexEnd %= 256;
        if (sceneryIndexEnd < 0) sceneryIndexEnd += 256;


        // move forward (or backwards) and generate the needed scenery pieces
        int ii;
        // Displacement is incremented before each use. With 10 pieces it runs from -4 to +5
        // relative to the buggy's scenery ID.
        int displacement = -(numBackGroundSceneryPieces/2);

        // If end is after start there is no wrap. Otherwise the window crosses 255 -> 0 and is
        // walked in two loops. If end equals start, the two loops walk all 256 slots.
        if (sceneryIndexEnd > sceneryIndexStart )
        {
            // simple for-loop
            for (ii = sceneryIndexStart; ii < sceneryIndexEnd; ii++)
            {
                displacement++;

                // A null slot means no live object there. An existing object is only re-stamped,
                // not recreated.
                if (bgSceneryOccupiedLayerA[ii] == null )
                {
                    // create procedural object here...
                    GE_SceneryObj bso = createBGSceneryAtLocation(
                        (sceneryBuggyStartID_float+displacement) * bgScenerySpacing,
                        50f + bgSceneryOffsetZLayerA[ii],
                        bgSceneryGeneticLayerA[ii]);
                    

                    // The slot index is stored on the object so the removal pass can clear the
                    // right slot.
                    bso.arrayIndex = ii;
                    bgSceneryOccupiedLayerA[ii] = bso;
                }

                // mark as being in use this frame
                bgSceneryOccupiedLayerA[ii].neededFrameID = engineFrameID;
            }
        } else {

        // first hit the end...
        for (ii = sceneryIndexStart; ii < 256; ii++)
        {
            // Displacement keeps counting across both halves of a wrapped window, so world x stays
            // continuous over the seam.
            displacement++;

            if (bgSceneryOccupiedLayerA[ii] == null )
            {
                // create procedural object here...
                GE_SceneryObj bso = createBGSceneryAtLocation(
                    (sceneryBuggyStartID_float+displacement) * bgScenerySpacing,
                    50f + bgSceneryOffsetZLayerA[ii],
                    bgSceneryGeneticLayerA[ii]);

                bso.arrayIndex = ii;
                bgSceneryOccupiedLayerA[ii] = bso;
            }

            // mark as being in use this frame
            bgSceneryOccupiedLayerA[ii].neededFrameID = engineFrameID;
        }


            // simple for-loop (from start of array
            for (ii = 0; ii < sceneryIndexEnd; ii++)
            {
                // This is the wrapped half, continuing from slot 0.
                displacement++;

                if (bgSceneryOccupiedLayerA[ii] == null)
                {
                    // create procedural object here...
                    GE_SceneryObj bso = createBGSceneryAtLocation(
                        (sceneryBuggyStartID_float + displacement) * bgScenerySpacing,
                        50f + bgSceneryOffsetZLayerA[ii],
                        bgSceneryGeneticLayerA[ii]);

                    bso.arrayIndex = ii;
                    bgSceneryOccupiedLayerA[ii] = bso;
                }

                // mark as being in use this frame
                bgSceneryOccupiedLayerA[ii].neededFrameID = engineFrameID;
            }


        }


        // kill any older background objects that aren't needed
        // first, build a list, then remove them (so we don't modify the collection while iterating it)
        List<GE_SceneryObj> removalList = new List<GE_SceneryObj>();
        foreach (GE_SceneryObj bo in bgObjects)
        {
            // An unstamped object frees its slot first, so a later frame can recreate it there.
            if (bo.neededFrameID != engineFrameID)
            {
                // free the slot this object occupied
                bgSceneryOccupiedLayerA[bo.arrayIndex] = null;
                removalList.Add(bo);
            }
        }

        // and do removals
        foreach (GE_SceneryObj bo in removalList)
        {
            // Removal happens after the scan because bgObjects can't change while it is being
            // enumerated.
            bgObjects.Remove(bo);
            Destroy(bo.gameObject);
        }


        // work out which track slot the buggy is in
        int trackSlot = (int)gObj_moonBuggy.transform.position.x / (int)trackMeshPieceWidth;


        ///////
        /// TRACK
        /// 

        // make sure we have stuff
        bool[] hasSlot = new bool[6];
        // Six track slots are kept live, from two behind the buggy to three ahead.
        int[] neededSlot = new int[] {
            trackSlot - 2,
            trackSlot - 1,
            trackSlot + 0,
            trackSlot + 1,
            trackSlot + 2,
            trackSlot + 3
        };

        // Each needed slot is checked against the live pieces, and any missing slot is placed.
        for (int i = 0; i < 6; i++)
        {
            foreach (TrackMesh trk in trackMeshPieces)
            {
                if (neededSlot[i] == trk.slot)
                    hasSlot[i] = true;
            }

            if (!hasSlot[i])
            {
                placeTrackMeshAtSlot(neededSlot[i]);
            }
        }


        // remove older shit
        float tBuggyX = mbMoonBuggy.transform.position.x;
        List<TrackMesh> removeThese = new List<TrackMesh>();
        // These stay null when no live piece covers the matching x. Later code reads them for
        // camera tuning and revival.
        TrackMesh aboveTM = null;
        TrackMesh behindTM = null;
        TrackMesh aheadTM = null;
        foreach (TrackMesh trk in trackMeshPieces)
        {
            bool keep = false;

            // indicate so we can set adjustments (dish zoom, land label)
            if (tBuggyX - trackMeshPieceWidth >= (trk.transform.position.x - trackMeshPieceWidth/2) && 
                tBuggyX - trackMeshPieceWidth <= (trk.transform.position.x + trackMeshPieceWidth/2))
            {
                // behindTM is the piece covering one piece-width behind the buggy. aheadTM covers
                // one width ahead.
                behindTM = trk;
            }
            if (tBuggyX + trackMeshPieceWidth >= (trk.transform.position.x - trackMeshPieceWidth / 2) && 
                tBuggyX + trackMeshPieceWidth <= (trk.transform.position.x + trackMeshPieceWidth / 2))
            {
                aheadTM = trk;
            }
            // The outer test only checks the left edge. The gate logic inside therefore runs for
            // every piece starting at or behind the buggy, not just the one under it.
            if (tBuggyX >= (trk.transform.position.x - trackMeshPieceWidth / 2))
            {
                if (tBuggyX <= (trk.transform.position.x + trackMeshPieceWidth / 2))
                    aboveTM = trk;
                    
                if (trk.hasZoneGate)
                {
                    // more like, is _near_ the gate... (we don't want to add fuel while the buggy explodes)
                    // so, we don't want to do a proper distance math check... we want a flat-rate supplement
                    if (Mathf.Abs(mbMoonBuggy.transform.position.x - (trk.transform.position.x - trackMeshPieceWidth/2)) < 2.5f)
                    {
                        // Refuel needs the buggy within 2.5 of the gate x (the piece's left edge)
                        // and less than 10 above the piece origin. Being below the piece origin
                        // does not block it.
                        if (mbMoonBuggy.transform.position.y - trk.transform.position.y < 10f)
                        {
                            mbMoonBuggy.refuel();
                        }
                    }


                    // unlocked zones system
                    // we don't think the player checks it until after hits check, which won't include the zone checkpoint...
                    // so move the zone check forward by one...
                    if (currentZone - 1 > sessionZoneUnlocklevel)
                    {
                        // include not crossing zone... unlock them all
                        sessionZoneUnlocklevel = currentZone - 1;
                        // The unlock level only ever rises. It trails currentZone by one; example:
                        // zone 3 gives level 2.
                        UiManager.game.SetZoneUnlocked(sessionZoneUnlocklevel);
                        Debug.Log(">>>>> UNLOCKED ZONE: "+currentZone+" sessionZoneUnlocklevel: " + sessionZoneUnlocklevel);

                        trk.doZoneFX();

                        // zoneCrossTime is stored once per session, in seconds since session
                        // start. The ghost comparison later uses it.
                        if (!crossedZoneThisSession)
                        {
                            crossedZoneThisSession = true;
                            zoneCrossTime = Time.time - sessionStartTime;
                        }


                        Sfx.Play(sfx_zoneGate);
                    }
                }
            }

            for (int i = 0; i < 6; i++)
            {
                if (neededSlot[i] == trk.slot)
                    keep = true;
            }

            if (!keep)
            {
                // Pieces outside the six slots are parked inactive in manualSlots_dormant, keyed
                // by slot, instead of being destroyed.
                manualSlots_dormant.Add(trk.slot, trk);
                trk.destroySubObjects();
                trk.gameObject.SetActive(false);
                // List removal is deferred until after the loop that enumerates trackMeshPieces.
                removeThese.Add(trk);
            }
        }

        foreach (TrackMesh trk in removeThese)
        {
            trackMeshPieces.Remove(trk);
        }


        // repopulate the meteor density for a frame
        float density = 0f;
        // Density comes from the piece under the buggy. It stays 0 with no piece or no entry for
        // its slot.
        if (aboveTM)
        { 
            if (meteorDensity.ContainsKey(aboveTM.slot))
            {
                density = meteorDensity[aboveTM.slot];
            }
        }

        // Density accumulates each frame until it passes 1 and a meteor drops.
        meteorDrop += density;

        // if there are meteors on this piece, issue warning
        if (density > 0f)
        {
            // wait a second after track develops before starting up
            if (!meteorWarningIssued && engineFrameID > 100)
            {
                // The warning fires once each time the buggy moves onto meteor pieces, and only
                // after frame 100. It re-arms when density returns to 0.
                UiManager.game.setMessage(UiGameInterface.eMsgType.meteorWarning);
                meteorWarningIssued = true;
            }
        }
        else
        {
            meteorWarningIssued = false;
        }

        
         if (mbMoonBuggy.hasSolidContact())
         {
            // At most 10 meteors are live. Spawning also needs ground contact, and it resets the
            // accumulator.
            if (meteors.Count < 10 && meteorDrop > 1f)
            {
                // use the buggy's current velocity to push the drop ahead
                // the faster you go, the further ahead the meteor lands
                float forwardOffset = mbMoonBuggy.rb.velocity.x * 2f;
                // but clamp it to avoid big jumps --
                if (forwardOffset > 40f) forwardOffset = 40f;
                // The lead is velocity x 2, clamped to -20..40. Example: vx 15 gives 30; vx 25
                // gives 50, clamped to 40.
                if (forwardOffset < -20f) forwardOffset = -20f;

                // A random -10..20 jitter is added on top of the lead.
                createMeteor(mbMoonBuggy.transform.position.x + forwardOffset + UnityEngine.Random.Range(-10f, 20f));
                meteorDrop = 0f;
            }
         }


        // move all meteors forward
        // build a list of any meteors that hit the ground, and clear them out
        List<GE_Meteor> needsRemoval = null;
        foreach (GE_Meteor meteor in meteors)
        {
            // Motion is scaled by d, so meteor speed is independent of frame rate.
            meteor.x += meteor.trajectoryVec.x * d;
            meteor.y += meteor.trajectoryVec.y * d;

            Rigidbody rb = meteor.GetComponent<Rigidbody>();
            // The rigidbody is moved with MovePosition, not by setting the transform directly.
            rb.MovePosition(new Vector3(meteor.x, meteor.y, 0f));

            meteor.transform.Rotate(new Vector3(13f * d, 7f * d, 5f * d));

            // Each meteor spawns its ground warning once, at its target, at z -1.
            if (!meteor.hasWarned)
            {
                meteor.hasWarned = true;
                Transform w = (Transform)Transform.Instantiate(fx_impactWarning, new Vector3(meteor.groundTargetX, meteor.groundTargetY, -1f), Quaternion.identity);



                // align the warning with the ground slope
                float wRot = MathLib.getRadians(-0.5f, getWorldHeightAtX(meteor.groundTargetX - 0.5f), 0.5f, getWorldHeightAtX(meteor.groundTargetX + 0.5f));

                // The warning is tilted to match the ground slope over one unit around the target.
                w.rotation = Quaternion.Euler(new Vector3(0f, 0f, MathLib.radiansToDegrees(wRot)));
                meteor.groundWarning = w.gameObject;
            }

            meteor.checkEarlyContact();
            if (meteor.groundWarning && meteor.foundCustomContactWarning)
            {
                // If an early contact point was found, the warning moves there instead of the
                // original ground target.
                meteor.groundWarning.transform.position = meteor.customContactPoint;
            }

            // if the meteor is below the track area (or hit something early), remove it and explode
            if ((meteor.isTargetingProceduralTM && meteor.y < getWorldHeightAtX(meteor.x)) || meteor.hasCollidedEarly)
            {
                // The list is created lazily, so frames with no impacts allocate nothing.
                if (needsRemoval == null)
                {
                    needsRemoval = new List<GE_Meteor>();
                }

                needsRemoval.Add(meteor);


                // compute distance and shake
                float meteorLocDist = MathLib.getDistance_nosquare(meteor.transform.position.x, meteor.transform.position.y, mbMoonBuggy.transform.position.x, mbMoonBuggy.transform.position.y);
                // The distance value is normalized against 15 x 15 = 225 and clamped to 0..0.95.
                // Closeness therefore ranges from 1 down to 0.05. Example: 112.5 gives closeness
                // 0.5, shake 1.55, force factor 0.125.
                float closeness = meteorLocDist / (15f * 15f);
                if (closeness < 0f) closeness = 0f;
                if (closeness > 0.95f) closeness = 0.95f;
                closeness = 1f - closeness;

                genExplosionAt(meteor.transform.position.x, meteor.transform.position.y, meteor.transform.position.z);
                playBigMeteorBoomSFX();

                shakeCamera(1f + (1.1f * closeness));


                // push up the buggy
                if (mbMoonBuggy.wheelsAreGrounded())
                {
                    // The push falls off with closeness cubed. It only applies when the wheels are
                    // grounded.
                    mbMoonBuggy.rb.AddForce(new Vector3(0, 300f * mbMoonBuggy.rb.mass * (closeness * closeness * closeness) * mbMoonBuggy.impactBounceModifyer, 0));
                }
            }
        }


        // remove impacted meteors from play
        if (needsRemoval != null && needsRemoval.Count > 0)
        {
            // Destroying and removing happen here, after the enumeration of meteors has finished.
            foreach (GE_Meteor meteor in needsRemoval)
            {
                Destroy(meteor.gameObject);
                meteors.Remove(meteor);
            }

            needsRemoval.Clear();
        }


        // adjust camera based on buggy's velocity (more_forward = zoom_out)
        float camVelAdjustProxyTarget = mbMoonBuggy.rb.velocity.x * -0.022f;
        // The target is -0.022 x vx, clamped to -0.30..0.15. Example: vx 10 gives -0.22; vx 20
        // gives -0.44, clamped to -0.30.
        if (camVelAdjustProxyTarget < -0.30f) camVelAdjustProxyTarget = -0.30f;
        if (camVelAdjustProxyTarget > 0.15f) camVelAdjustProxyTarget = 0.15f;
        // Two-stage easing: the proxy moves 1% per frame and camVelAdjust follows it at 33%.
        // Neither is scaled by d.
        camVelAdjustProxy += (camVelAdjustProxyTarget - camVelAdjustProxy) * 0.01f;
        camVelAdjust += (camVelAdjustProxy - camVelAdjust) * (0.33f);

        // move the faux skybox along with the camera
        fauxSkybox.transform.position = new Vector3(engineCam.transform.position.x + 65f, engineCam.transform.position.y - 35f, engineCam.transform.position.z + 140f);



        // More than 30 below the track surface means the buggy has left the world, so it explodes.
        float currentAirHeight = mbMoonBuggy.transform.position.y - getWorldHeightAtX(mbMoonBuggy.transform.position.x);
        if (currentAirHeight < -30f)
        {
            mbMoonBuggy.explode();
        }


        // set the revival point from the track piece the buggy is over
        if (aboveTM != null)
        {
            // for M.Tracks, which have the revival point embedded
            if (aboveTM.revivalPoint)
            {
                // The revival point only updates over pieces that carry an embedded revivalPoint.
                // Both flags below are refreshed from that same piece.
                mbMoonBuggy.setRevivalPoint(aboveTM.revivalPoint.transform.position);


                if (aboveTM.hasRoof && !aboveTM.isClamped)
                {
                    revivalPointIsInNonClampedCave = true;
                }
                else
                {
                    revivalPointIsInNonClampedCave = false;
                }

                if (aboveTM.isClamped)
                {
                    revivalPointIsClamped = true;
                }
                else
                {
                    revivalPointIsClamped = false;
                }
            }
        }




        // Smooth Cam Orienation/Position
        float smoothAmt = 0.05f * d;

        // A negative target means forward motion. The orient value steps down 0.055 per frame and
        // settles at target x 6. Example: target -0.22 settles at -1.32, with a floor of -3.5.
        if (camVelAdjustProxyTarget < 0)
        {
            if (cameraFollowOrientX > 0f)
            {
                // A leftover positive value is cut by 20% each frame so the direction flips
                // faster.
                cameraFollowOrientX *= 0.8f;
            }

            cameraFollowOrientX -= 0.055f;

            if (cameraFollowOrientX < camVelAdjustProxyTarget * 6)
            {

                cameraFollowOrientX = (camVelAdjustProxyTarget * 6);
            }

            if (cameraFollowOrientX < -3.5f)
                cameraFollowOrientX = -3.5f;

        }
        else
        {
            if (cameraFollowOrientX < 0f)
                cameraFollowOrientX *= 0.9f;

            cameraFollowOrientX += 0.045f;

            if (cameraFollowOrientX > camVelAdjustProxyTarget * 6)
            {
                cameraFollowOrientX = (camVelAdjustProxyTarget * 6);
            }

            if (cameraFollowOrientX > 3.5f)
                cameraFollowOrientX = -3.5f;
        }



        // Final cam position
        float newCamX = gObj_moonBuggy.transform.position.x - (cameraFollowOrientX + camVelAdjust * 25.5f);
        // The camera sits 3.1 above the buggy and drops by a quarter of the air height.
        float newCamY = gObj_moonBuggy.transform.position.y + 3.1f + camVelAdjust * -6f - (currentAirHeight * 0.25f);

        // if we're going uphill facing the way we're moving (rev -1)
        float uphillAdjust = getWorldHeightAtX(mbMoonBuggy.transform.position.x + 3f) - getWorldHeightAtX(mbMoonBuggy.transform.position.x);
        // The camera looks 3 units ahead. Only a rising slope lifts it.
        if (uphillAdjust > 0f) newCamY += uphillAdjust * 0.75f;


        // The camera pulls back with speed and with 0.3 x air height.
        float newCamZ = -9.1f + Mathf.Abs(camVelAdjust) * (-17f) - (currentAirHeight * 0.3f);

        // camera rotation
        float newCamRZ = 4.5f - camVelAdjust * 17f;

        // camera rotation reducer due to airtime
        float flyReducer = currentAirHeight / 15f;
        // flyReducer maps air height 0..15 to a roll factor of 1..0. Example: 7.5 high halves the
        // roll.
        if (flyReducer < 0) flyReducer = 0;
        if (flyReducer > 1) flyReducer = 1;
        flyReducer = 1f - flyReducer;
        newCamRZ *= flyReducer;

        // apply camera adjustments from the track
        if (aboveTM.camAdjustX != 0)
            camTrackAdjustX += (aboveTM.camAdjustX - camTrackAdjustX) * (0.005f * d);

        // A zero on the piece means "keep the current adjustment", not "ease back to zero".
        if (aboveTM.camAdjustY != 0)
            camTrackAdjustY += (aboveTM.camAdjustY - camTrackAdjustY) * (0.005f * d);

        if (aboveTM.camAdjustZ != 0)
            camTrackAdjustZ += (aboveTM.camAdjustZ - camTrackAdjustZ) * (0.05f * d);

        // RY always eases toward the piece value. When the piece wants 0, it snaps to 0 once
        // within 0.5.
        camTrackAdjustRY += (aboveTM.camAdjustRY - camTrackAdjustRY) * (0.1f * d);
        if (aboveTM.camAdjustRY == 0f && Mathf.Abs(camTrackAdjustRY) < 0.5f)
            camTrackAdjustRY = 0f;     // bring back to normal



        // desired camera position modifications
        newCamX += camTrackAdjustX;



        // compute the post-condition camera adjustments, just need to decay the old ones...
        postConditionalCamAdjustX *= 0.9f;
        // These decay 10% per frame, so only blocks that keep re-asserting a setpoint below hold
        // them.
        postConditionalCamAdjustY *= 0.9f;
        postConditionalCamAdjustZ *= 0.9f;


        // apply post-condition camera adjustments
        float buggyHeight_over_camHeight = 0f;
        // Post-condition adjustments only apply at positive x.
        if (mbMoonBuggy.transform.position.x > 0f)
        {
            // mega dish
            if (aboveTM.hasMegaDish || behindTM.hasMegaDish || aheadTM.hasMegaDish)
            {
                // establish the full differential in terms of this dish's height
                buggyHeight_over_camHeight = mbMoonBuggy.transform.position.y - aboveTM.transform.position.y;

                // The Z setpoint pulls back with height above the dish piece. Example: 10 above
                // gives -4.3 - 1.8 = -6.1. It is never positive.
                float setPose1 = -4.3f - (buggyHeight_over_camHeight * 0.18f);

                // cannot be positive...
                if (setPose1 > 0f) setPose1 = 0f;

                // smooth Z closer to the defined value
                postConditionalCamAdjustZ += ((setPose1 - postConditionalCamAdjustZ) * (0.05f * d));





                // look up more the higher we are
                float setPose2 = buggyHeight_over_camHeight * 1.8f;
                // can't be negative  (we want to look up)
                if (setPose2 < 0f) setPose2 = 0f;
                // Upward look is 1.8 per unit of height, clamped to 0..40.
                if (setPose2 > 40f) setPose2 = 40f;

                postConditionalCamAdjustY += ((setPose2 - postConditionalCamAdjustY) * (0.05f * d));
            }

            // big dish
            if (aboveTM.hasBigDish || behindTM.hasBigDish || aheadTM.hasBigDish)
            {
                float bigDishMultiplier = 1f;

                // i guess if a neighbour has a big dish, it might be a bummer?
                if (behindTM.hasBigDish || aheadTM.hasBigDish)
                {
                    // If a neighbour also has a big dish, both big-dish pulls are halved.
                    bigDishMultiplier = 0.5f;
                }


                // establish the full differential in terms of this dish's height
                buggyHeight_over_camHeight = mbMoonBuggy.transform.position.y - aboveTM.transform.position.y;

                // Example: 10 above gives -3.5 - 2.8 = -6.3. It is never positive.
                float setPose1 = -3.5f - (buggyHeight_over_camHeight * 0.28f);

                // cannot be positive...
                if (setPose1 > 0f) setPose1 = 0f;

                // smooth Z closer to the defined value
                postConditionalCamAdjustZ += (((setPose1 - postConditionalCamAdjustZ) * (0.05f * d))*bigDishMultiplier);





                // look up more the higher we are
                float setPose2 = buggyHeight_over_camHeight * 1.35f;
                // can't be negative  (we want to look up)
                if (setPose2 < 0f) setPose2 = 0f;
                // Upward look is 1.35 per unit of height, clamped to 0..45.
                if (setPose2 > 45f) setPose2 = 45f;

                postConditionalCamAdjustY += (((setPose2 - postConditionalCamAdjustY) * (0.05f * d))*bigDishMultiplier);
            }


            // give us more honest looks at the jumbo wheel
            if (aheadTM.prefabRef == prefab_tm_typeA_wideCrater_middleA_jumboWheel ||
                aheadTM.prefabRef == prefab_tm_typeA_wideCrater_middleA_jumboWheel_vchute_LSA ||
                behindTM.prefabRef == prefab_tm_typeA_wideCrater_middleA_jumboWheel ||
                behindTM.prefabRef == prefab_tm_typeA_wideCrater_middleA_jumboWheel_vchute_LSA)
            {
                float jumboY = 9f;
                float jumboZ = -28f;
                // Approaching or leaving a jumbo wheel eases the camera toward Y 9, Z -28 at 7% x
                // d.
                postConditionalCamAdjustZ += ((jumboZ - postConditionalCamAdjustZ) * (0.07f * d));
                postConditionalCamAdjustY += ((jumboY - postConditionalCamAdjustY) * (0.07f * d));
            }

            if (aboveTM.prefabRef == prefab_tm_typeA_wideCrater_middleA_jumboWheel ||
                aboveTM.prefabRef == prefab_tm_typeA_wideCrater_middleA_jumboWheel_vchute_LSA)
            {
                float jumboY = 14f;
                float jumboZ = -35f;
                // Directly over the wheel, this runs after the neighbour pull and eases further,
                // toward Y 14, Z -35.
                postConditionalCamAdjustZ += ((jumboZ - postConditionalCamAdjustZ) * (0.07f * d));
                postConditionalCamAdjustY += ((jumboY - postConditionalCamAdjustY) * (0.07f * d));
            }


            // meteor areas are applied last
            // meteor fencing (this also transposes to meteor gantry, same functionality)
            if (density > 0f)
            {
                // apply extra cam distance to account for big x-axis meteor defense clamps
                if (camTrackAdjustZ > -12f)
                {
                    // Meteor pieces only push Z back to about -12 and Y up to about 5. They never
                    // pull past those values.
                    camTrackAdjustZ += ((-12f - camTrackAdjustZ) * (0.025f * d));
                }
                if (camTrackAdjustY < 5f)
                {
                    camTrackAdjustY += ((5f - camTrackAdjustY) * (0.025f * d));
                }
            }
        }


        // a little silly, but this is the final step towards getting things balanced
        camTrackAdjustY += ((postConditionalCamAdjustY - camTrackAdjustY) * (0.01f * d));
        // The track adjustments trail the post-condition values at 1% x d, on top of their own
        // easing.
        camTrackAdjustZ += ((postConditionalCamAdjustZ - camTrackAdjustZ) * (0.01f * d));

        newCamY += camTrackAdjustY;
        newCamZ += camTrackAdjustZ;

        // camera "Wheel-turn-like" Y-rotation to show turns
        // scaled out as the camera moves further away
        float camFadeOutMin = -10f;
        float camFadeOutMax = -21f;
        // Fade is 0 at z -10 and 1 at z -21; example: -15.5 gives 0.5. Because of Abs, z in front
        // of -10 also grows it (z -5 gives 0.45).
        float camFadeOutZero = Mathf.Abs((newCamZ - camFadeOutMin) / (camFadeOutMax - camFadeOutMin));
        if (camFadeOutZero < 0f) camFadeOutZero = 0f;
        if (camFadeOutZero > 1f) camFadeOutZero = 1f;
        camTrackAdjustRY *= 1f - camFadeOutZero;


        // scale by where the buggy is on the current track piece
        float camFadeInY_precheck =
            (aboveTM.transform.position.x - mbMoonBuggy.transform.position.x + (trackMeshPieceWidth) / 2)
            / trackMeshPieceWidth;
        // The factor is 1 at the piece's left edge, 0.5 at its middle and 0 at its right edge.
        camTrackAdjustRY *= camFadeInY_precheck;


        // and lastly, rotate the camera based on the turn
        if (camTrackAdjustRY > 0f && newCamRZ < camTrackAdjustRY)
            newCamRZ = camTrackAdjustRY;

        // The turn only overrides roll when it has the same sign and a larger magnitude.
        if (camTrackAdjustRY < 0f && newCamRZ > camTrackAdjustRY)
            newCamRZ = camTrackAdjustRY;


        // pull the camera back when falling fast
        if (mbMoonBuggy.rb.velocity.y < -4f)
        {
            // Fall speed beyond 4 maps over 20 units to 0..1. Example: vy -14 gives 0.5 and pulls
            // back 3. The maximum is 6 at vy -24 or faster.
            float zOut = Mathf.Abs(mbMoonBuggy.rb.velocity.y) - 4f;
            zOut /= 20f;

            if (zOut < 0) zOut = 0;
            if (zOut > 1) zOut = 1;


            newCamZ -= 6f * zOut;
        }







        // final cam position massaging
        camX += (newCamX - camX) * smoothAmt;

        camY += (newCamY - camY) * smoothAmt;

        camZ += (newCamZ - camZ) * smoothAmt;

        // Rotation eases at a fifth of the position rate (0.01 x d).
        camRY += (newCamRZ - camRY) * (smoothAmt * 0.2f);




        camShakeSin += camShakeSinF * d;
        // The shake is a sine whose amplitude decays by 0.95 per frame-step of d.
        camShakeSinA = MathLib.deltaDecay(camShakeSinA, 0.95f, d);

        // Final cam rotation
        engineCam.transform.position = new Vector3(camX, camY + (Mathf.Sin(camShakeSin) * camShakeSinA), camZ);
        
        // keep track of camera 'pan' because it looks at the buggy (~easiest to just introduce a measurement here...)
        camTransformProxy.transform.LookAt(mbMoonBuggy.camLead.transform);
        // Pitch is measured by pointing a proxy at the buggy's camLead. It accumulates by
        // shortest-angle difference, so the 0/360 wrap doesn't jump.
        camProxyTargetRX += MathLib.getShortestAngleDiff(MathLib.degreesToRadians(camTransformProxy.transform.eulerAngles.x), camProxyTargetRX);
        engineCam.transform.rotation = Quaternion.Euler(new Vector3(MathLib.radiansToDegrees(camProxyTargetRX), camRY, camRZ));


        // sample each mission
        foreach (Mission m in openMissions)
        {
            // if the mission has started and the timer isn't up
            if (m.type == Mission.eType.distanceInTime30s && Time.time - sessionStartTime <= 30f)
            {
                // Distance is only reported while the session is still within 30 seconds.
                m.CheckCondition(distConvert(mbMoonBuggy.transform.position.x - distanceStartingPoint));
            }

            if (m.type == Mission.eType.distanceInTime60s && Time.time - sessionStartTime <= 60f)
            {
                m.CheckCondition(distConvert(mbMoonBuggy.transform.position.x - distanceStartingPoint));
            }

            // Reporting stops for good once boost has been used, and for the next mission once
            // coins are collected.
            if (m.type == Mission.eType.distanceWithoutBoost && !mbMoonBuggy.hasUsedBoost)
            {
                m.CheckCondition(distConvert(mbMoonBuggy.transform.position.x - distanceStartingPoint)); 
            }

            if (m.type == Mission.eType.distanceWithoutCoins && !hasCollectedCoins)
            {
                m.CheckCondition(distConvert(mbMoonBuggy.transform.position.x - distanceStartingPoint)); 
            }

            // skill distance above track
            if (m.type == Mission.eType.skillDistanceAboveTrack)
            {
                m.CheckCondition(currentAirHeight);
            }

            // stunt time air with no terrain contact
            if (m.type == Mission.eType.stuntTimeAir && !mbMoonBuggy.hasSolidContact())
            {
                m.CheckCondition(mbMoonBuggy.airTimeSeconds);
            }

            // stunt no ground contact backflips
            if (m.type == Mission.eType.stuntBackwards)
            {
                m.CheckCondition(mbMoonBuggy.numTotalBackflips);
            }

            // stunt no ground contact frontflips
            if (m.type == Mission.eType.stuntForward)
            {
                m.CheckCondition(mbMoonBuggy.numTotalFrontFlips);
            }


            // wheelie - time off ground forward
            if (m.type == Mission.eType.stuntTimeWheelie && mbMoonBuggy.timeFrontWheelOffGround > 1f && mbMoonBuggy.timeRearWheelOffGround < 0.5f)
            {
                m.CheckCondition(mbMoonBuggy.timeFrontWheelOffGround);
            }

            if (mbMoonBuggy.timeWheelie > 1f)
            {
                UiManager.game.setWheelie(mbMoonBuggy.timeWheelie);
            }


            // wacky "neck snap" explosion in-air, pretty darn powerful
            if (m.type == Mission.eType.wackyExplode && mbMoonBuggy.hasExploded)
            {
                m.CheckCondition(1f);
            }
        }


        // check/update if buggy has expired
        if (buggyHasExpired)
        {
            // The timer counts in d units (~1/60 s). 100 is about 1.7 s and 190 about 3.2 s at
            // normal speed.
            buggyExpiredTimer += d;

            // if dude has a reviver and it hasn't been used yet, do it, else
            // don't allow another reviver this session (eat total time and exit)
            if (buggyExpiredTimer > 100f && mbMoonBuggy.upgradeActive_driverReviver && !usedReviverThisSession) 
            {
                // The reviver is spent for the whole session, even though its check runs every
                // frame.
                usedReviverThisSession = true;

                buggyHasExploded = false;
                buggyExpiredTimer = 0f;
                buggyHasExpired = false;

                // grab the revival point from the current buggy (before we remove it below)
                Vector3 v1 = mbMoonBuggy.lastRevivalPoint;

                UiManager.game.setMessage(UiGameInterface.eMsgType.revived);
                // The revival point was copied into v1 before the buggy is torn down, because it
                // is read from the buggy.
                mbMoonBuggy.removeDude();
                mbMoonBuggy.destroyTop();
                Destroy(mbMoonBuggy.gameObject);

                if (mbExplodedBuggy != null)
                {
                    Destroy(mbExplodedBuggy.gameObject);
                    mbExplodedBuggy = null;
                }


                // setup the revival point for the dude to get one more buggy...
                Vector3 buggyBornAt;
                if (revivalPointIsInNonClampedCave)
                {
                    // In a non-clamped cave, the buggy respawns 2.4 above the ground height. In a
                    // clamped piece, it respawns 1.5 above the stored point. Elsewhere it respawns
                    // 3.5 above the ground.
                    buggyBornAt = new Vector3(v1.x, getWorldHeightAtX(v1.x) + 2.4f, 0f);
                }
                else if (revivalPointIsClamped)
                {
                    buggyBornAt = new Vector3(v1.x, v1.y + 1.5f, 0f);
                }
                else
                {
                    buggyBornAt = new Vector3(v1.x, getWorldHeightAtX(v1.x) + 3.5f, 0f);
                }

                mbMoonBuggy = spawnBuggy(buggyBornAt);
                mbMoonBuggy.initBuggy();
                playReviveSFX();

                Transform.Instantiate(fx_revive, mbMoonBuggy.transform.position, Quaternion.identity);
                Transform.Instantiate(fx_revive, mbMoonBuggy.transform.position + new Vector3(0f, 0.25f, 0f), Quaternion.identity);
                // Rotation is reset after the revive effects spawn, so the buggy starts upright.
                mbMoonBuggy.transform.rotation = Quaternion.identity;

                // restore old distance before life changed
                mbMoonBuggy.distanceStartingPoint = distanceStartingPoint;
            }

            // if after a finite amount of time, destroy the buggy (show game over)
            if (buggyExpiredTimer > 190f)
            {
                // Distance is read before the buggy is destroyed.
                float dA = mbMoonBuggy.getDistAchieved();
                float dT = 0f;
                // dT stays 0 when no zone was crossed. A stored time of 0 therefore means "no
                // crossing time".
                if (zoneCrossTime != 0f)
                {
                    dT = zoneCrossTime;
                }

                // housekeeping
                Destroy(mbMoonBuggy.gameObject);
                UiManager.game.setGameOver();
                // With the buggy null, Update returns early from the next frame on.
                mbMoonBuggy = null;
                buggyHasExpired = false;

                // ghost compare distance
                if (ghostRecord != null)
                {
                    float compDist = 0f;
                    float compTime = 0f;

                    // brutal long form boilerplate
                    switch (LocalStorage.zoneSelected)
                    {
                        // lastRecording is swapped to this zone's stored best before the
                        // comparison.
                        case 0:
                            lastRecording = lastRecording_zone1;
                            compDist = buggyGhostDist_zone1;
                            compTime = buggyGhostTime_zone1;
                            break;
                        case 1:
                            lastRecording = lastRecording_zone2;
                            compDist = buggyGhostDist_zone2;
                            compTime = buggyGhostTime_zone2;
                            break;
                        case 2:
                            lastRecording = lastRecording_zone3;
                            compDist = buggyGhostDist_zone3;
                            compTime = buggyGhostTime_zone3;
                            break;
                        case 3:
                            lastRecording = lastRecording_zone4;
                            compDist = buggyGhostDist_zone4;
                            compTime = buggyGhostTime_zone4;
                            break;
                        case 4:
                            lastRecording = lastRecording_zone5;
                            compDist = buggyGhostDist_zone5;
                            compTime = buggyGhostTime_zone5;
                            break;
                        case 5:
                            lastRecording = lastRecording_zone6;
                            compDist = buggyGhostDist_zone6;
                            compTime = buggyGhostTime_zone6;
                            break;
                        case 6:
                            lastRecording = lastRecording_zone7;
                            compDist = buggyGhostDist_zone7;
                            compTime = buggyGhostTime_zone7;
                            break;
                        case 7:
                            lastRecording = lastRecording_zone8;
                            compDist = buggyGhostDist_zone8;
                            compTime = buggyGhostTime_zone8;
                            break;
                        case 8:
                            lastRecording = lastRecording_zone9;
                            compDist = buggyGhostDist_zone9;
                            compTime = buggyGhostTime_zone9;
                            break;
                        default:
                            Debug.Log("### ERROR: bad zone: " + LocalStorage.zoneSelected);
                            break;
                    }


                    bool overrideRecord = false;
                    if (lastRecording != null)
                    {
                        Debug.Log("zoneCrossTime: " + zoneCrossTime);
                        // so, we need to determine if we want to race by crossing zone or distance
                        // if we crossed zone, it trumps everything and becomes the factor...
                        if (zoneCrossTime != 0f)
                        {
                            Debug.Log(">>> doing ghost compare on zoneCross time -- zoneCrossTime: "+zoneCrossTime + " comparisonTime: "+compTime);
                            // A zone crossing is compared on time only. A stored time of 0 had no
                            // crossing, so any crossing beats it.
                            if (zoneCrossTime < compTime || compTime == 0f)
                            {
                                overrideRecord = true;
                            }
                        } else
                        {
                            Debug.Log(">>> doing ghost compare on distance");
                            // Without a crossing, the run only replaces the record by going
                            // further.
                            if (dA > compDist)
                            {
                                overrideRecord = true;
                            }
                        }


                    }
                    else {
                        // With no stored recording for the zone, the new run always becomes the
                        // record.
                        Debug.Log(">>> last record is null, override automatically");
                        overrideRecord = true;
                    }

                    Debug.Log(">> overrideRecord: "+overrideRecord);
                    if (overrideRecord)
                    {
                        // The run's recording becomes this zone's best, along with its vehicle,
                        // distance and time.
                        lastRecording = ghostRecord;            // store it

                        // store the buggy's ID, distance and time for this zone
                        switch (LocalStorage.zoneSelected)
                        {
                            case 0:
                                buggyGhostTypeID_zone1 = LocalStorage.selectedVehicle ;
                                buggyGhostDist_zone1 = dA;
                                buggyGhostTime_zone1 = dT;
                                lastRecording_zone1 = lastRecording;
                                break;
                            case 1:
                                buggyGhostTypeID_zone2 = LocalStorage.selectedVehicle;
                                buggyGhostDist_zone2 = dA;
                                buggyGhostTime_zone2 = dT;
                                lastRecording_zone2 = lastRecording;
                                break;
                            case 2:
                                buggyGhostTypeID_zone3 = LocalStorage.selectedVehicle;
                                buggyGhostDist_zone3 = dA;
                                buggyGhostTime_zone3 = dT;
                                lastRecording_zone3 = lastRecording;
                                break;
                            case 3:
                                buggyGhostTypeID_zone4 = LocalStorage.selectedVehicle;
                                buggyGhostDist_zone4 = dA;
                                buggyGhostTime_zone4 = dT;
                                lastRecording_zone4 = lastRecording;
                                break;
                            case 4:
                                buggyGhostTypeID_zone5 = LocalStorage.selectedVehicle;
                                buggyGhostDist_zone5 = dA;
                                buggyGhostTime_zone5 = dT;
                                lastRecording_zone5 = lastRecording;
                                break;
                            case 5:
                                buggyGhostTypeID_zone6 = LocalStorage.selectedVehicle;
                                buggyGhostDist_zone6 = dA;
                                buggyGhostTime_zone6 = dT;
                                lastRecording_zone6 = lastRecording;
                                break;
                            case 6:
                                buggyGhostTypeID_zone7 = LocalStorage.selectedVehicle;
                                buggyGhostDist_zone7 = dA;
                                buggyGhostTime_zone7 = dT;
                                lastRecording_zone7 = lastRecording;
                                break;
                            case 7:
                                buggyGhostTypeID_zone8 = LocalStorage.selectedVehicle;
                                buggyGhostDist_zone8 = dA;
                                buggyGhostTime_zone8 = dT;
                                lastRecording_zone8 = lastRecording;
                                break;
                            case 8:
                                buggyGhostTypeID_zone9 = LocalStorage.selectedVehicle;
                                buggyGhostDist_zone9 = dA;
                                buggyGhostTime_zone9 = dT;
                                lastRecording_zone9 = lastRecording;
                                break;
                            default:
                                Debug.Log("### ERROR: bad zone: " + LocalStorage.zoneSelected);
                                break;
                        }

                    }
                }
            }
        }




        // set the phases for global animation
        worldPhase_s1 += d * 1f;
        // The phase wraps at 1e7 to keep float precision for the animations.
        if (worldPhase_s1 > 10000000f) worldPhase_s1 = 0;
        if (!hasDestroyedBufferObjects)
        {
            // The phase grows by d, so 5 is about five frames at 60 fps. After that, the buffer
            // objects are destroyed once.
            if (worldPhase_s1 > 5f)
            {
                Destroy(allTheThings);
                Destroy(texturePack);

                hasDestroyedBufferObjects = true;
            }
        }

        // The other phases run at 1/2, 1/4 and 1/10 of the s1 rate, and they never wrap.
        worldPhase_s3 += d * 0.5f;
        worldPhase_s4 += d * 0.25f;
        worldPhase_s5 += d * 0.1f;
    }


}
