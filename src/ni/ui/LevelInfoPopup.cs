using System.Collections.Generic;
using Components;
using ni.game.based;
using ni.ui.controls;
using ni.utils.str;
using Support;
using UnityEngine;

namespace ni.ui
{
	/// <summary>
	/// Tells what a level's building provides: lines, each a label and a line of icons and
	/// values.
	/// </summary>
	public class LevelInfoPopup : BaseObject
	{
		protected Str str_Green = Str.create("green");
		private readonly List<NITextContainer> myLabels = new List<NITextContainer>();
		private readonly List<FormattedLine> myLines = new List<FormattedLine>();

		/// <summary>
		/// Fills the popup for the building; false when there is nothing to tell.
		/// </summary>
		public bool showFor(GameObjectDescriptor building)
		{
			foreach (BaseObject line in myLines.ToArray())
			{
				line.destroy();
			}
			foreach (BaseObject label in myLabels.ToArray())
			{
				label.destroy();
			}
			myLines.Clear();
			myLabels.Clear();
			bool filled = fillBasicResourceProvidesLine(new GameObjectDescriptorComponent { myGameObjectDescriptor = building }, 0);
			setActive(filled);
			return filled;
		}

		protected virtual bool fillBasicResourceProvidesLine(GameObjectDescriptorComponent gameObjectDescriptorComponent, int filledLines)
		{
			return false;
		}

		protected NITextContainer getLabel(int lineIndex)
		{
			while (myLabels.Count <= lineIndex)
			{
				NITextContainer label = createObject<NITextContainer>();
				addChild(label, new Vector3(0, -myLabels.Count, 0));
				myLabels.Add(label);
			}
			return myLabels[lineIndex];
		}

		protected FormattedLine getLine(int lineIndex)
		{
			while (myLines.Count <= lineIndex)
			{
				FormattedLine line = createObject<FormattedLine>();
				addChild(line, new Vector3(0, -myLines.Count - 0.5f, 0));
				myLines.Add(line);
			}
			return myLines[lineIndex];
		}
	}
}
