/*
 * Static helpers shared across the game: easing, interpolation and step-toward-target maths,
 * snapping to backbuffer pixels, walking and resizing GUI item trees, drawing gradients and a
 * vignette frame, and phone platform calls for trial, marketplace and update prompts. Much of the
 * state lives in GlobalMembers. Gradient stops are collected by clearGradient and addGradientStop
 * before fillRectGradient draws them. The temporary wide string is read through the cursor
 * g_nWideIndex. HandleGameUpdateRequired sets a flag that DisplayTitleUpdateMessage later acts on,
 * and the dialog's answer arrives in UpdateDialogGetMBResult.
 */
using System;
using System.Collections.Generic;


namespace PelvoTro
{
	public static class FCHelpers
	{
		
		
		#region Rendering Helpers
		/// <summary>
		/// setTexMode casts these values to int for its cache; of them, only TEX_MODE_BLEND leads
		/// to a GL call there.
		/// </summary>
		public enum TexMode
		{
			TEX_MODE_MODULATE,
			TEX_MODE_ADD,
			TEX_MODE_MASK,
			TEX_MODE_BLEND,
		} ;
		
		/// <summary>
		/// No TexMode value is -1, so the first setTexMode call always passes the change test.
		/// </summary>
		static int s_nLastMode = -1;
		/// <summary>
		/// Starts at -1 so the first blend call with any coefficient from 0 to 1 sends its colour.
		/// </summary>
		static float s_fLastBlendCoeff = -1f;
		
		/// <summary>
		/// Set by HandleGameUpdateRequired and cleared by DisplayTitleUpdateMessage once the dialog
		/// opens, so the prompt appears at most once per request.
		/// </summary>
		public static bool displayTitleUpdateMessage = false;

		#endregion
		
		
		/// <summary>
		/// Rounds down to a multiple of 2: 5 gives floor(2.5)*2 = 4, and -3 gives floor(-1.5)*2 =
		/// -4.
		/// </summary>
		public static float evenFloor(float f)
		{
			return (float)Math.Floor(f / 2) * 2;
		}
		
		public static float evenCeil(float f)
		{
			return (float)Math.Ceiling(f / 2) * 2;
		}
		
		public static Vec2D ceilV(Vec2D v)
		{
			return new Vec2D((float)Math.Ceiling(v[0]), (float)Math.Ceiling(v[1]));
		}
		
		
		public static Vec2D alignV(Vec2D v) // aligns a point to the nearest pixel, wrt the backbuffer
		{
			// Scales to backbuffer pixels, rounds half up, then scales back; with scale 2, 10.3
			// becomes floor(21.1)/2 = 10.5.
			float fScalingFactor = GlobalMembers.g_pEng.getScreenScale();
			return floorV (v * fScalingFactor + 0.5f) * (1f / fScalingFactor);
		}
		public static int GetMaxWideStr()
		{
			// Treats the shared wide buffer as 256 characters and returns the room left after the
			// read cursor.
			return 256 - GlobalMembers.g_nWideIndex;
		}
		
		//takes in an input from linear 0,1, and gives a bouncing output
		//takes in values between 0 and 1 (0->Start, 0.5 ->End, 1-> Start)
		//optionally adds in start and end offsets
		public static float bounceUp(float f, float fStart = 0f, float fEnd = 0f, float fPeakTime = 0.5f)
		{
			// The output rises linearly from fStart to 1 until fPeakTime, then falls from 1 to
			// fEnd. With the defaults, f = 0.25 gives 0.5, f = 0.5 gives 1, and f = 1 gives 0.
			// With fPeakTime = 1, f = 1 divides zero by zero.
			if (f < fPeakTime)
			{
				return fStart + (1-fStart)*(f/fPeakTime);
			}
			return fEnd + (1-fEnd)*(1-(f-fPeakTime)/(1-fPeakTime));
		}
		
		
		//ease in
		public static float easeIn(float f)
		{
			return f * f * f;
		}
		public static float easeOut(float f)
		{
			// Mirror of easeIn: 1 - (1 - f)^3, so the output rises fast and then slows; f = 0.5
			// gives 0.875.
			f = (1 - f);
			f = f * f * f;
			f = (1 - f);
			return f;
		}

		public static string GetFirstWideStr()
		{
			// Resets the cursor to 0 without moving past the first string, so a following
			// GetNextWideStr starts at the beginning again.
			GlobalMembers.g_nWideIndex = 0;
			return GlobalMembers.g_tmpWide.ToString();
		}

		public static string GetNextWideStr()
		{
			string buffer = GlobalMembers.g_tmpWide.getBuffer();
			// The buffer holds several strings separated by '\0'. A '\0' must follow the cursor,
			// or IndexOf returns -1 and Substring throws.
			int nEnd = buffer.IndexOf('\0', GlobalMembers.g_nWideIndex);
			string result = buffer.Substring(GlobalMembers.g_nWideIndex, nEnd - GlobalMembers.g_nWideIndex);
			// Skips the terminator so the next call starts at the following string.
			GlobalMembers.g_nWideIndex = nEnd + 1;
			return result;
		}

		public static void clearGradient()
		{
			GlobalMembers.g_nGradStops = 0;
		}

		public static void addGradientStop(float fOffset, PColour colour)
		{
			// At most 10 stops are kept; further calls are dropped silently.
			if (GlobalMembers.g_nGradStops < 10)
			{
				int nIndex = GlobalMembers.g_nGradStops++;
				GlobalMembers.g_pGradStops[nIndex] = new GradientStop();
				GlobalMembers.g_pGradStops[nIndex].fOffset = fOffset;
				GlobalMembers.g_pGradStops[nIndex].colour = colour;
			}
		}

		public static void fillRectGradient(float x, float y, float w, float h, int nAxis)
		{
			// A strip needs at least two stops to cover any area.
			if (GlobalMembers.g_nGradStops < 2)
			{
				return;
			}
			WPGL.glColorPointer<float>(4, 2, 0, GlobalMembers.gradCol);
			WPGL.glEnableClientState(0);
			WPGL.glVertexPointer<float>(2, 2, 0, GlobalMembers.gradPos);
			WPGL.glEnableClientState(1);
			WPGL.glDisableClientState(2);

			// Each stop adds two vertices on a line across the rectangle at its offset. The strip
			// joins neighbouring stops into quads whose colours blend between them, following the
			// order the stops were added. With axis 0, x = 10, w = 100 and stops at 0 and 1, the
			// vertices are (10,y), (10,y+h), (110,y), (110,y+h).
			for (int i = 0; i < GlobalMembers.g_nGradStops; i++)
			{
				GradientStop stop = GlobalMembers.g_pGradStops[i];
				int nFirst = i * 2;
				int nSecond = i * 2 + 1;
				if (nAxis == 0)
				{
					// Index pairs give two floats per position; colours take four floats per
					// vertex below.
					GlobalMembers.gradPos[nFirst * 2] = x + stop.fOffset * w;
					GlobalMembers.gradPos[nFirst * 2 + 1] = y;
					GlobalMembers.gradPos[nSecond * 2] = x + stop.fOffset * w;
					GlobalMembers.gradPos[nSecond * 2 + 1] = y + h;
					GlobalMembers.gradTex[nFirst * 2] = stop.fOffset;
					GlobalMembers.gradTex[nFirst * 2 + 1] = 0f;
					GlobalMembers.gradTex[nSecond * 2] = stop.fOffset;
					GlobalMembers.gradTex[nSecond * 2 + 1] = 1f;
				}
				else
				{
					GlobalMembers.gradPos[nFirst * 2] = x;
					GlobalMembers.gradPos[nFirst * 2 + 1] = y + stop.fOffset * h;
					GlobalMembers.gradPos[nSecond * 2] = x + w;
					GlobalMembers.gradPos[nSecond * 2 + 1] = y + stop.fOffset * h;
					GlobalMembers.gradTex[nFirst * 2] = 0f;
					GlobalMembers.gradTex[nFirst * 2 + 1] = stop.fOffset;
					GlobalMembers.gradTex[nSecond * 2] = 1f;
					GlobalMembers.gradTex[nSecond * 2 + 1] = stop.fOffset;
				}
				for (int c = 0; c < 4; c++)
				{
					GlobalMembers.gradCol[nFirst * 4 + c] = stop.colour[c];
					GlobalMembers.gradCol[nSecond * 4 + c] = stop.colour[c];
				}
			}
			WPGL.glDrawArrays(WPGL.GL_TRIANGLE_STRIP, 0, GlobalMembers.g_nGradStops * 2);
			// Disables the colour array and re-enables state 2, which drawVignette enables
			// together with its texture coordinate pointer.
			WPGL.glDisableClientState(0);
			WPGL.glEnableClientState(2);
		}

		public static void drawVignette(int nImg, float fBarSize = 0f)
		{
			// Read as ten (x, y) pairs that alternate between corners of the unit square and
			// corners of an inner rectangle. The closed strip draws a frame around the inner area
			// and leaves the centre undrawn. The same pairs serve as texture coordinates.
			float[] pVerts = new float[]
			{
				0f, 0f, 0.23f, 0.34f,
				1f, 0f, 0.77f, 0.34f,
				1f, 1f, 0.77f, 0.66f,
				0f, 1f, 0.23f, 0.66f,
				0f, 0f, 0.23f, 0.34f
			};
			GlobalMembers.mgrTexture.apply(nImg, false);
			WPGL.glDisableClientState(0);
			WPGL.glVertexPointer<float>(2, 2, 0, pVerts);
			WPGL.glEnableClientState(1);
			WPGL.glTexCoordPointer<float>(2, 2, 0, pVerts);
			WPGL.glEnableClientState(2);

			float fWidth = GlobalMembers.g_pEng.getScreenWidth(false);
			// fBarSize is taken off the top and bottom, and the frame is shifted down by one bar
			// below.
			float fHeight = (float)(GlobalMembers.g_pEng.getScreenHeight(false) - 2f * fBarSize);
			Vec2D vImgSize = GlobalMembers.mgrTexture.getImgSize(nImg, false);
			// Size of one image texel in screen units; the frame is grown by one texel and shifted
			// back half a texel on each axis.
			float fPixelX = fWidth / vImgSize[0];
			float fPixelY = fHeight / vImgSize[1];

			WPGL.glPushMatrix();
			WPGL.glTranslatef(-fPixelX * 0.5f, -fPixelY * 0.5f + fBarSize, 0f);
			WPGL.glScalef(fWidth + fPixelX, fHeight + fPixelY, 1f);
			WPGL.glDrawArrays(WPGL.GL_TRIANGLE_STRIP, 0, 10);
			WPGL.glPopMatrix();
		}

		public static void setTexMode(TexMode nMode, float fBlendCoeff = 1f, bool bForce = false)
		{
			// Skips repeated calls with the same mode. In blend mode it also reacts to a new
			// coefficient. bForce resends regardless.
			if (bForce || (int)nMode != s_nLastMode || (nMode == TexMode.TEX_MODE_BLEND && fBlendCoeff != s_fLastBlendCoeff))
			{
				s_nLastMode = (int)nMode;
				if (nMode == TexMode.TEX_MODE_BLEND)
				{
					if (bForce || fBlendCoeff != s_fLastBlendCoeff)
					{
						s_fLastBlendCoeff = fBlendCoeff;
						// The coefficient is passed as the alpha of a white colour.
						WPGL.glColor4f(1f, 1f, 1f, fBlendCoeff);
					}
				}
			}
		}

		public static void setLabelFontClass(int nClass, Scene scene, int nLabelID, PColour colour)
		{
			GuiLabel label = (GuiLabel)scene.m_Gui.getItem(nLabelID, 0);
			label.setFontClass(nClass);
			// Outline and shadow colours are replaced only when the colour's first channel is
			// positive.
			if (colour[0] > 0f)
			{
				label.m_outlineColor = colour;
				label.m_shadowColor = colour;
			}
		}

		public static void resizeItemFromTopRight(GuiItem pItem, Vec2D vSize)
		{
			Vec2D vPos = pItem.getPos();
			Vec2D vOldSize = pItem.getSize();
			// Children keep their distance from the item's far corner (position plus size). With
			// old size (100,50), a child at (80,10) and new size (60,30), the child moves to
			// (40,-10).
			for (GuiItem child = pItem.getChildren(); child != null; child = child.getNext())
			{
				Vec2D vChildPos = child.getPos();
				child.setPos(new Vec2D(vSize[0] - (vOldSize[0] - vChildPos[0]), vSize[1] - (vOldSize[1] - vChildPos[1])));
			}
			// Moves the item by old size minus new size, so position plus size stays where it was.
			pItem.setPos(new Vec2D(vPos[0] + vOldSize[0] - vSize[0], vPos[1] + vOldSize[1] - vSize[1]));
			pItem.setSize(new Vec2D(vSize[0], vSize[1]));
		}

		public static void resizeItemFromCenter(GuiItem pItem, Vec2D vSize)
		{
			Vec2D vPos = pItem.getPos();
			Vec2D vOldSize = pItem.getSize();
			// Growing by (40,20) moves the item by (-20,-10) and each child by (+20,+10).
			Vec2D vDelta = vSize - vOldSize;
			for (GuiItem child = pItem.getChildren(); child != null; child = child.getNext())
			{
				Vec2D vChildPos = child.getPos();
				child.setPos(vChildPos + vDelta * 0.5f);
			}
			pItem.setPos(vPos - vDelta * 0.5f);
			pItem.setSize(vSize);
		}

		public static GuiItem getTopItemAtPoint(GuiItem pItem, Vec2D vP)
		{
			// A hidden item hides its whole subtree from hit testing.
			if (pItem.getHidden())
			{
				return null;
			}
			// Children are searched from last to first and before the item itself, so the deepest,
			// last-listed match wins.
			for (GuiItem child = pItem.getLastChild(); child != null; child = child.getPrev())
			{
				GuiItem found = getTopItemAtPoint(child, vP);
				if (found != null)
				{
					return found;
				}
			}
			if (pItem.pointOver(vP))
			{
				return pItem;
			}
			return null;
		}

		public static bool itemIsChildOf(GuiItem pParent, GuiItem pItem, bool bIncludeSelf = false)
		{
			// Walks up the parent chain, so an ancestor at any depth counts. With bIncludeSelf
			// set, pItem == pParent also returns true.
			GuiItem item = bIncludeSelf ? pItem : pItem.getParent();
			for (; item != null; item = item.getParent())
			{
				if (item == pParent)
				{
					return true;
				}
			}
			return false;
		}

		public static bool findAllItemsOfClass<T>(GuiItem pParent, T[] pArray, ref int nCount, int nMax) where T : GuiItem
		{
			// Visits items in pre-order. nCount holds the number stored so far and carries across
			// the recursion.
			if (pParent is T)
			{
				if (nCount >= nMax)
				{
					helper.showError(new string[] { "Too many items of given class found! Increase the size of array." });
					// False propagates up and stops the whole walk, leaving the items stored
					// before the overflow in pArray.
					return false;
				}
				pArray[nCount] = (T)pParent;
				nCount++;
			}
			for (GuiItem child = pParent.getChildren(); child != null; child = child.getNext())
			{
				if (!findAllItemsOfClass<T>(child, pArray, ref nCount, nMax))
				{
					return false;
				}
			}
			return true;
		}

		public static void updateScaleTextToLabel(GuiLabel pLabel)
		{
			if (pLabel == null)
			{
				return;
			}
			string text = pLabel.getText();
			float fWidth = GlobalMembers.mgrFont.getStrWidth(pLabel.m_nFont, text, 1f);
			if (fWidth > 0f)
			{
				// Shrinks the label's text to fit its width and never enlarges it; text 200 wide
				// in a label 100 wide gives scale 0.5. Zero-width text leaves the scale unchanged.
				pLabel.m_nScale = Math.Min(pLabel.getSize()[0] / fWidth, 1f);
			}
		}

		public static void setButtonSound(Scene pScene, int nButtonID, SoundConstant nSoundID)
		{
			setButtonSound(pScene, nButtonID, (int)nSoundID);
		}

		public static void setButtonSound(Scene pScene, int nButtonID, int nSoundID)
		{
			if (pScene == null)
			{
				return;
			}
			GuiItem item = pScene.m_Gui.getItem(nButtonID, 0);
			if (item == null)
			{
				return;
			}
			// Only items whose type reports 3 get the sound; any other item, or a missing one, is
			// skipped.
			if (item.getType() != 3)
			{
				return;
			}
			(item as GuiButton).m_nSnd = nSoundID;
		}

		public static void setChildAlpha(GuiItem pItem, GuiItem pExcept, float nAlpha)
		{
			// pExcept and all of its descendants keep their colour.
			if (pItem == pExcept)
			{
				return;
			}
			PColour colour = pItem.getColour();
			colour[3] = nAlpha;
			pItem.setColour(colour);
			// pItem is reused as the child cursor; the item's own colour was already set above.
			for (pItem = pItem.getChildren(); pItem != null; pItem = pItem.getNext())
			{
				setChildAlpha(pItem, pExcept, nAlpha);
			}
		}

		public static void setChildColour(GuiItem pItem, GuiItem pExcept, PColour c)
		{
			if (pItem == pExcept)
			{
				return;
			}
			pItem.setColour(c);
			for (pItem = pItem.getChildren(); pItem != null; pItem = pItem.getNext())
			{
				setChildColour(pItem, pExcept, c);
			}
		}

		public static void drawImageAligned(int nTexture, Vec2D pos, bool bCentered, float nScale = 1f)
		{
			Vec2D vSize = GlobalMembers.mgrTexture.getImgSize(nTexture, true);
			Vec2D vHalfSize = vSize * 0.5f;
			float fScalingFactor = GlobalMembers.g_pEng.getScreenScale();
			Vec2D vPos = alignV(pos);
			if (bCentered)
			{
				vPos -= vHalfSize * nScale;
				// Adds back the fractional part of the half size in backbuffer pixels, so centring
				// shifts by whole pixels. At scale 1, an image 15 wide shifts left by 7 rather
				// than 7.5.
				vPos += (vHalfSize * fScalingFactor - floorV(vHalfSize * fScalingFactor)) * (1f / fScalingFactor);
			}
			GlobalMembers.mgrTexture.apply(nTexture, false);
			helper.fillRect(vPos, vSize * nScale, 0f);
		}

		public static float normalizeRadianAngle(float f)
		{
			// Brings the angle into [-π, π] by whole turns; 4 becomes 4 - 2π ≈ -2.283.
			while (f > 3.1415927f)
			{
				f -= 6.2831855f;
			}
			while (f < -Math.PI)
			{
				f += 6.2831855f;
			}
			return f;
		}

		public static float crossZ(Vec2D vA, Vec2D vB)
		{
			// Z of the 2D cross product. Its sign tells which side of vA vector vB lies on, and
			// matchDir uses it to choose the turn direction.
			return vA[0] * vB[1] - vB[0] * vA[1];
		}

		public static void matchDir(ref Vec2D vA, Vec2D vB, float fAngleSpeed)
		{
			// Snaps to vB once the remaining angle is smaller than one step, so the direction
			// never overshoots.
			if (fAngleSpeed > vA.getAngleBetween(vB))
			{
				vA = vB;
				return;
			}
			float fSign = crossZ(vA, vB) > 0f ? 1f : -1f;
			vA.rotate(fSign * fAngleSpeed);
		}

		public static void matchL(ref ulong val, ulong nTarget, long nSpeed)
		{
			if (val == nTarget)
			{
				return;
			}
			// Moving up, the value clamps at the target.
			if (val < nTarget)
			{
				val += (ulong)nSpeed;
				if (val > nTarget)
				{
					val = nTarget;
				}
			}
			else
			{
				// Moving down, the gap is compared before subtracting, so the unsigned value never
				// goes below the target. With val 10, target 3 and speed 5, the first call gives 5
				// and the second gives 3.
				if (val - nTarget < (ulong)nSpeed)
				{
					val = nTarget;
				}
				else
				{
					val -= (ulong)nSpeed;
				}
			}
		}

		public static void matchV(ref Vec2D val, Vec2D target, float fSpeed)
		{
			Vec2D vDelta = target - val;
			float fDist = vDelta.mag();
			// Snaps when one step would reach or pass the target.
			if (Math.Abs(fSpeed) > fDist)
			{
				val = target;
				return;
			}
			// Guards the division when val already equals target and fSpeed is 0.
			if (fDist > 0f)
			{
				val = val + vDelta * (fSpeed / fDist);
			}
		}

		public static void matchV(ref Vec2D val, ref Vec2D target, float fSpeed)
		{
			matchV(ref val, target, fSpeed);
		}

		public static float cosineInterpolate(float vs, float ve, float ts, float te, float tc, bool bClamp = true)
		{
			// fT is the fraction of the time span elapsed. With clamping on, times outside [ts,
			// te] hold the end values.
			float fT = (tc - ts) / (te - ts);
			if (bClamp)
			{
				MathHelpers.clampVal(ref fT, 0f, 1f);
			}
			// The mix follows half a cosine wave: 0 at fT = 0, 0.5 at fT = 0.5 and 1 at fT = 1, so
			// the value eases in and out.
			float fMix = (1f - (float)Math.Cos(fT * Math.PI)) / 2f;
			return vs * (1f - fMix) + ve * fMix;
		}

		public static float piecewiseLerp(float t, int nValues, float[] pValues, float[] pTimes)
		{
			// pTimes must be ascending. Times before the first key return the first value, and
			// times past the last key fall through to the last value.
			if (t < pTimes[0])
			{
				return pValues[0];
			}
			for (int i = 1; i < nValues; i++)
			{
				if (t < pTimes[i])
				{
					// Interpolates within the first segment whose end time lies after t, between
					// keys i - 1 and i.
					return MathHelpers.lerp(pValues[i - 1], pValues[i], pTimes[i - 1], pTimes[i], t, false);
				}
			}
			return pValues[nValues - 1];
		}

		public static Vec2D floorV(Vec2D v)
		{
			return new Vec2D((float)Math.Floor(v[0]), (float)Math.Floor(v[1]));
		}

		/// <summary>
		/// Calls built-in handlers to launch web browser on the phone. Thankfully, Windows takes care
		/// of getting the browser to show the new page.
		/// </summary>
		/// <param name="url"></param>
		public static void openURLExternalApp(String url)
		{
			// A relative or malformed url makes the Uri constructor throw.
			Microsoft.Phone.Tasks.WebBrowserTask task = new Microsoft.Phone.Tasks.WebBrowserTask()
			{
				Uri = new Uri(url, UriKind.Absolute)
			};
			
			task.Show();
		}

        /// <summary>
        /// Close the game and return to the OS with honour
        /// </summary>
		public static void exitApp()
        {
            var game = new Microsoft.Xna.Framework.Game();
            game.Exit();
        }

        public static bool CheckIsTrialVersion()
        {
            // Caches the platform's trial flag in GlobalMembers for code that reads
            // USE_TRIAL_VERSION.
            GlobalMembers.USE_TRIAL_VERSION = Microsoft.Xna.Framework.GamerServices.Guide.IsTrialMode;
            return GlobalMembers.USE_TRIAL_VERSION;
        }

        // get the user to unlock the full version of this game
        public static bool UnlockFullVersion()
        {
            // Uses the cached flag, which CheckIsTrialVersion or HandleGameUpdateRequired last
            // set.
            if (GlobalMembers.USE_TRIAL_VERSION)
            {
                Microsoft.Xna.Framework.GamerServices.Guide.ShowMarketplace(Microsoft.Xna.Framework.PlayerIndex.One);
            }
            return GlobalMembers.USE_TRIAL_VERSION;
        }

        public static void HandleGameUpdateRequired(Microsoft.Xna.Framework.GamerServices.GameUpdateRequiredException ex)
        {
            // Turns off the Xbox service and the trial flag, then leaves the prompt to the next
            // DisplayTitleUpdateMessage call.
            GlobalMembers.USE_XBOX_SERVICE = false;
            GlobalMembers.UN_UPDATE_VERSION = true;
            GlobalMembers.USE_TRIAL_VERSION = false;

            displayTitleUpdateMessage = true;
        }

        public static void DisplayTitleUpdateMessage()
        {
            List<string> helpLinks = new List<string>();
            string cancelTxt = GlobalMembers.mgrStrings.getString(488);
            string updateTxt = GlobalMembers.mgrStrings.getString(474);

            helpLinks.Add(updateTxt);
            helpLinks.Add(cancelTxt);

            // Waits until the Guide is not already showing. Music is stopped here and resumed in
            // UpdateDialogGetMBResult.
            if (displayTitleUpdateMessage && !Microsoft.Xna.Framework.GamerServices.Guide.IsVisible)
            {
                GlobalMembers.mgrSound.stopMp3(true);
                GlobalMembers.mgrSound.m_bPausedInSplashScene = true;
                displayTitleUpdateMessage = false;

                string updateMsgText = GlobalMembers.mgrStrings.getString(684);
                
                // The two buttons follow the order of helpLinks, and index 1 is the default focus.
                // The answer arrives in UpdateDialogGetMBResult.
                Microsoft.Xna.Framework.GamerServices.Guide.BeginShowMessageBox("   ", updateMsgText, helpLinks, 1,
                        Microsoft.Xna.Framework.GamerServices.MessageBoxIcon.Alert, UpdateDialogGetMBResult, null);
            }
        }

        public static void UpdateDialogGetMBResult(IAsyncResult userResult)
        {
            int? result = Microsoft.Xna.Framework.GamerServices.Guide.EndShowMessageBox(userResult);
            // Sound resumes whatever button was pressed or if the dialog was dismissed.
            GlobalMembers.mgrSound.m_bPausedInSplashScene = false;
            GlobalMembers.mgrSound.resumeMp3();
            // A null result or index 0 does nothing further; any higher index opens the
            // marketplace.
            if (result.HasValue && result>0)
            {
                // In trial mode the Guide marketplace is used; otherwise a marketplace detail task
                // is shown for applications.
                if (Microsoft.Xna.Framework.GamerServices.Guide.IsTrialMode)
                {
                    Microsoft.Xna.Framework.GamerServices.Guide.ShowMarketplace(Microsoft.Xna.Framework.PlayerIndex.One);
                }
                else
                {
                    Microsoft.Phone.Tasks.MarketplaceDetailTask t = 
                        new Microsoft.Phone.Tasks.MarketplaceDetailTask() 
                            { 
                                ContentType = Microsoft.Phone.Tasks.MarketplaceContentType.Applications 
                            };
    
                    t.Show();
                }
            }
            
        }
	}
}
