using System;

/*!
  \file GuiFXItems.cs
  \brief Special gui frames exhibiting effects
*/

namespace PelvoTro
{
	/*!
	  \brief Frame affecting the colour of subitems
	*/
	public class GuiFadeFrame : GuiProgressFrame
	{
		/// <summary>
		/// Set once the finished animation's alpha has been pushed to all children, so render skips
		/// walking the tree every frame. Any state change clears it.
		/// </summary>
		protected bool m_bFinalColour;
		/*!
		  \brief Basic constructor

		  \param pOwner Scene object owning this item
		  \param nID ID to give the item
		  \param sImg Image to use for the widget's texture
		  \param vPos Position of the item
		  \param vSize Size of the item
		*/
		public GuiFadeFrame(Scene pOwner, int nID, string sImg, Vec2D vPos, Vec2D vSize) : this(pOwner, nID, sImg, vPos, vSize, GuiItemAlign.GUI_ALIGN_BL)
		{
		}

		/*!
		  \brief Constructor
		 
		  \param pOwner Scene object owning this item
		  \param nID ID to give the item
		  \param sImg Image to use for the widget's texture
		  \param vPos Position of the item
		  \param vSize Size of the item
		  \param eAlign Aligment of the item relative to its parent
		*/
public GuiFadeFrame(Scene pOwner, int nID, string sImg, Vec2D vPos, Vec2D vSize, GuiItemAlign eAlign) : base(pOwner, nID, sImg, vPos, vSize, eAlign)
		{
 m_nSpeed = 2f;
		}

		/*!
		  \brief Constructor
		 
		  \param pOwner Scene object owning this item
		  \param pf Pfile to load from
		  \param nSaveVersion Version of the save data
		*/
public GuiFadeFrame(Scene pOwner, PFile pf, int nSaveVersion) : base(pOwner, pf, nSaveVersion)
		{
			// Saves older than version 14 get the same speed of 2 as a newly built frame.
			if (nSaveVersion < 14)
			{
				 m_nSpeed = 2f;
			}
		}

		/*!
		  \brief Return the guiframe type of the object

		  \return The item's type
		*/
		public override int getType()
		{
			return 8;
		}

		/*!
		  \brief Get the name for the gui type

		  \return The name for the type
		*/
		public override string getTypeName()
		{
			return "Fade Frame";
		}

		/*!
		  \brief Allocate a new item for factory

		  \param pOwner Owner scene
		  \param pf File to load from
		  \return GuiItem pointer to the new item
		*/
		public new static GuiItem createItem(Scene pOwner, PFile pf, int nSaveVersion)
		{
			return new GuiFadeFrame(pOwner, pf, nSaveVersion);
		}

		/*!
		  \brief Make item visible
		*/
		public override void setIn()
		{
			base.setIn();
			 m_bFinalColour = false;
		}

		/*!
		  \brief Make item invisible
		*/
		public override void setOut()
		{
			base.setOut();
			 m_bFinalColour = false;
		}

		/*!
		  \brief Do the fading in
		  
		  \param pEventItem Pointer to item that triggers the anim
		*/
		public void fadeIn(GuiItem pEventItem = null)
		{
			goIn(pEventItem);
		}

		/*!
		  \brief Do the fading out
		  
		  \param pEventItem Pointer to item that triggers the anim
		*/
		public void fadeOut(GuiItem pEventItem = null)
		{
			goOut(pEventItem);
		}

		/*!
		  \brief Effect in right now
		  
		  \param pEventItem Pointer to item that triggers the anim
		*/
		public void fadeQuick(GuiItem pEventItem = null)
		{
			goQuick(pEventItem);
		}

		/*!
		  \brief Render out
		*/
		public override void render()
		{
			// Return if progress is basically 0
			if (m_nProgress < 0.0001f && m_nFinalRender == 0)
			{
				// Progress near zero with no final render pending means nothing is drawn, children
				// included.
				return;
			}

			// If finished, check to see if we need to set the colour of all children
			if (finishedAnim())
			{
				if ( !m_bFinalColour)
				{
					// One final pass puts the children at the exact end alpha.
					setChildAlpha(this, getAlpha());
					 m_bFinalColour = true;
				}
			}
			else
			{
				// While animating, alpha is pushed to the whole subtree every frame. Clearing the
				// flag makes sure one last pass runs after the animation ends.
				setChildAlpha(this, getAlpha());
				 m_bFinalColour = false;
			}

			// Render ourselves and our children
			base.render();
		}

		/*!
		  \brief Get alpha relative to time

		  \return Alpha to display
		*/
		public virtual float getAlpha()
		{
			// Alpha follows progress directly, so progress 0.5 gives half opacity.
			return m_nProgress;
		}

		/*!
		  \brief Go in
		*/
		protected override bool goIn(GuiItem pEventItem = null)
		{
			if (base.goIn(pEventItem))
			{
				 // The flag is cleared only when the base accepted the transition.
				 m_bFinalColour = false;
				return true;
			}
			return false;
		}

		/*!
		  \brief Go out
		*/
		protected override bool goOut(GuiItem pEventItem = null)
		{
			if (base.goOut(pEventItem))
			{
				 m_bFinalColour = false;
				return true;
			}
			return false;
		}

		/*!
		  \brief Go off quick
		*/
		protected override bool goQuick(GuiItem pEventItem = null)
		{
			if (base.goQuick(pEventItem))
			{
				 m_bFinalColour = false;
				return true;
			}
			return false;
		}

		/*!
		  \brief Set all child frame alphas to a given level

		  \param pItem Pointer to item to set alpha for, then repeat on all children
		  \param nAlpha Alpha level to use
		*/
		protected void setChildAlpha(GuiItem pItem, float nAlpha)
		{
			PColour c = pItem.getColour();
			// Only index 3 is replaced, so each item keeps its own other channels.
			c[3] = nAlpha;
			pItem.setColour(c);

			// Do the children
			pItem = pItem.getChildren();
			// The whole subtree is covered depth first, so recursion depth grows with nesting.
			while (pItem != null)
			{
				setChildAlpha(pItem, nAlpha);
				pItem = pItem.getNext();
			}
		}
	}
}
