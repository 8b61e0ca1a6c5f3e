/*
 * Narrows the inherited skin-choice action to a fixed list of skin names, unless the
 * ShowLegacySkins app setting parses as true, by deactivating every other leaf item each time the
 * controller activates.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.Model;
using DevExpress.ExpressApp.Win.SystemModule;

namespace ZalnoRo.ExpressApp.Module.Win.ViewControllers
{
	public class CustomChooseSkinController : ChooseSkinController
	{
		private bool showLegacySkins;

		List<string> availableSkins = new List<string>(new string[]
		{
			"Office 2016 Colorful",
			"Office 2016 Black",
			"Office 2016 Dark",
			"Office 2013",
			"Office 2013 Dark Gray",
			"Office 2013 Light Gray",
			"Visual Studio 2013 Blue",
			"Visual Studio 2013 Dark",
			"Visual Studio 2013 Light"
		});

		public CustomChooseSkinController()
		{
			// A missing or unparsable setting leaves showLegacySkins false, so the filter applies
			// by default.
			bool.TryParse(ConfigurationManager.AppSettings["ShowLegacySkins"], out showLegacySkins);
		}

		void DeactivateUnavailableChildItems(ChoiceActionItemCollection items)
		{
			foreach (ChoiceActionItem item in items)
			{
				// Only leaf items are hidden; a group item stays active even if all its children
				// are deactivated, and recursion still walks its children.
				if (!availableSkins.Contains(item.Id) && item.Items.Count == 0)
				{
					item.Active["RENSATIX Deactivated"] = false;
				}

				DeactivateUnavailableChildItems(item.Items);
			}
		}

		protected override void OnActivated()
		{
			base.OnActivated();

			if (!showLegacySkins)
			{
				DeactivateUnavailableChildItems(ChooseSkinAction.Items);
			}
		}
	}
}
