/*
 * Shows or hides an AVDockPanel in one step. On hide it stores the panel's width or height in
 * RestoreSize, and on show it restores that size. The panel is disabled and flagged as Sliding
 * while the change runs, and layout stays suspended until the end.
 */
using System.Windows.Forms;

namespace Quaretix.ValleTra.Designer.GUI.Components
{
	public static class AVDockPanelSlider
	{
		public static void Slide(AVDockPanelSliderEffect sliderEffect, AVDockPanel dockPanel)
		{
			// Uses a default speed of 1.5.
			Slide(sliderEffect, 1.5f, dockPanel);
		}

		public static void Slide(AVDockPanelSliderEffect sliderEffect, float speed, AVDockPanel dockPanel)
		{
			// Does nothing while a change is under way or while the panel is pinned. It also does
			// nothing when asked to show a panel that is already visible or has no stored size.
			if (dockPanel.Sliding || (sliderEffect == AVDockPanelSliderEffect.Show && dockPanel.RestoreSize == 0) ||
					(dockPanel.PinButton.Checked || (sliderEffect == AVDockPanelSliderEffect.Show && dockPanel.Visible)))
				return;

			dockPanel.Enabled = false;
			dockPanel.Sliding = true;
			dockPanel.SuspendLayout();
			try
			{
				float StepValue = speed;

				if (dockPanel.Dock == DockStyle.Left || dockPanel.Dock == DockStyle.Right)
				{
					if (sliderEffect == AVDockPanelSliderEffect.Hide || sliderEffect == AVDockPanelSliderEffect.HideNoWipe)
					{
						dockPanel.RestoreSize = dockPanel.Width;
						dockPanel.Visible = false;
					}
					else
					{
						dockPanel.Width = 0;
						dockPanel.Visible = true;

						int itIndex = 0;
						// Finds the child index of the first sibling docked on the same side (0 if
						// none) and moves the panel there. This sets its docking order among those
						// siblings before its width is restored.
						for (int i = 0; i <= dockPanel.Parent.Controls.Count - 1; ++i)
						{
							if (dockPanel.Parent.Controls[i].Dock == dockPanel.Dock)
							{
								itIndex = i;
								break;
							}
						}
						dockPanel.Parent.Controls.SetChildIndex(dockPanel, itIndex);
						dockPanel.Width = dockPanel.RestoreSize;
					}
				}
				else
				{
					if (sliderEffect == AVDockPanelSliderEffect.Hide || sliderEffect == AVDockPanelSliderEffect.HideNoWipe)
					{
						dockPanel.RestoreSize = dockPanel.Height;
						dockPanel.Visible = false;
					}
					else
					{
						dockPanel.Height = 0;
						dockPanel.Visible = true;
						dockPanel.BringToFront();
						dockPanel.Height = dockPanel.RestoreSize;
					}
				}
				dockPanel.Enabled = true;
				dockPanel.Sliding = false;
			}
			finally
			{
				dockPanel.ResumeLayout();
			}
		}
	}
}
