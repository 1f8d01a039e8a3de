/*
 * Runs the familiar photo mini-game. Show loads the group named by CollectName, gives its photo
 * and the camera level's area weights and slider curve to the view, and raises PhotoPanelOpened. A
 * camera tap makes the view report where the slider stopped as red, yellow or green; the mediator
 * rolls a star count from that color's chances, can replace it with a rare roll, and raises
 * FamiliarPhotoComplete. When the character then reports a successful familiar collect, it plays
 * sounds and shows the card whose texture matches the stars. The close and fader buttons raise
 * FamiliarPhotoCanceled and hide the panel.
 */
using System;

using DRARITEC.Audio;
using DRARITEC.Generic;
using DRARITEC.Patrol.Collectables;
using DRARITEC.Patrol.Data.Definition;
using DRARITEC.Patrol.Data.Models;
using DRARITEC.Patrol.Interactivity.Character;
using DRARITEC.Patrol.Items;
using DRARITEC.Patrol.System;
using DRARITEC.Unity.Extensions;

using NGUI.AtlasGenerator;

using UnityDI;

using UnityEngine;

// ReSharper disable InconsistentNaming

namespace DRARITEC.Patrol.UI.MiniGames
{
	public class PhotoMediator : IGuiPanel
	{
		private PhotoSliderBarView _instancedView;
		public string CollectName;
		private CollectibleGroup groupItem;

		/// <summary>
		/// Empty default delegates let these actions be invoked without null checks.
		/// </summary>
		private Action _photoPanelOpened = () => { };
		private Action<string, int> _familiarPhotoComplete = (name, star) => { };
		private Action _familiarPhotoCanceled = () => { };

		public event Action PhotoPanelOpened
		{
			add { _photoPanelOpened += value; }
			remove { _photoPanelOpened -= value; }
		}

		public event Action<string, int> FamiliarPhotoComplete
		{
			add { _familiarPhotoComplete += value; }
			remove { _familiarPhotoComplete -= value; }
		}

		public event Action FamiliarPhotoCanceled
		{
			add { _familiarPhotoCanceled += value; }
			remove { _familiarPhotoCanceled -= value; }
		}

		[Dependency]
		public PrefabsProvider PrefabsProvider { private get; set; }

		[Dependency]
		public ToolsDB ToolsDb { private get; set; }

		[Dependency]
		public ToolsModel ToolsModel { private get; set; }

		[Dependency]
		public CharacterControl CharacterControl { private get; set; }

		[Dependency]
		public CollectableGroupsDB CollectableGroupsDB { protected get; set; }

		[Dependency]
		public ItemDB ItemDB { protected get; set; }

		[Dependency]
		public AtlasList AtlasList { get; private set; }

		[Dependency]
		public Camera Camera { private get; set; }

		public GuiPanelID GuiPanelId
		{
			get { return GuiPanelID.PhotoSliderbar; }
		}

		public void Initialize(Transform uiRoot)
		{
			_instancedView = NGUITools.AddChild(uiRoot.gameObject, PrefabsProvider.PhotoSlider.Value)
				.GetComponent<PhotoSliderBarView>();
			CharacterControl.CollectedCardSucccess += CollectComplete;
			CharacterControl.CollectedCardFailed += Hide;
			_instancedView.OnCloseButtonClick += PhotoCancel;
			_instancedView.OnCameraClick += CollectNewFamiliar;
			// PhotoCancel is added before Hide, so cancel listeners run while the panel is still
			// active.
			_instancedView.OnCloseButtonClick += Hide;
		}

		public void Show()
		{
			_instancedView.gameObject.SetActive(true);
			InitPhotoCamera();
			_photoPanelOpened();
		}

		public void Hide()
		{
			// The card is disabled first, so a reopened panel starts without the card from the
			// previous photo.
			_instancedView._card.DisableCard();
			_instancedView.gameObject.SetActive(false);
		}

		public void PhotoCancel()
		{
			_familiarPhotoCanceled();
		}

		private void InitPhotoCamera()
		{
			// Stored for CollectComplete, which uses the group loaded by the most recent Show.
			groupItem = CollectableGroupsDB.GetByID(CollectName);
			var tex = groupItem.MiniGamePhoto;
			var cameraStats = ToolsDb.GetCameraStats(ToolsModel.CameraLevel);
			_instancedView.InitPhotoCamera(tex, cameraStats.RedAreaProgress, cameraStats.YellowAreaProgress,
				cameraStats.GreenAreaProgress, cameraStats.CurvePhotoProgress);
		}

		private void CollectComplete(CollectableType type, string name, int stars)
		{
			if (type != CollectableType.Familiar) return;
			var familiarName = groupItem.LocalizationNameKey;
			string texturename = string.Empty;
			Sound.Photo.Play(Camera.transform);
			Sound.CollectFamiliar.Play(Camera.transform);
			// Pick the card texture that matches the star count
			if (groupItem != null && groupItem.GroupType == CollectibleGroup.CollectibleGroupType.Familiars)
				foreach (var currentItem in groupItem.ItemsId)
				{
					var item = ItemDB.GetById(currentItem);
					var typeComponent = item.GetComponent<FamiliarComponent>();
					if (typeComponent == null) break;
					if (typeComponent.Star == stars) texturename = item.GetTextureName();
				}

			_instancedView.ShowCard(AtlasList, familiarName, texturename, type, stars);
		}

		private void CollectNewFamiliar()
		{
			// The result depends on where the slider sits at the moment of the tap.
			CollectFamiliar(_instancedView.CalculateRangeTap());
		}

		private void CollectFamiliar(PhotoProgressResult photoResult)
		{
			// The chances are read as consecutive ranges. temp starts at 1, and each entry matches
			// when the roll is at most its Chance plus temp. Example: chances 50 and 30 with a
			// roll of 60: 60 > 51, so temp becomes 51, then 60 ≤ 81 and the second entry's
			// StarsLevel is used. If no entry matches, stars stays 1.
			int sliderChance = RandomUtils.Next(99) + 1;
			var chances = ToolsDb.GetCameraStats(ToolsModel.CameraLevel).GetColorChances(photoResult);
			int stars = 1;
			int temp = 1;
			foreach (var chance in chances)
			{
				if (sliderChance <= chance.Chance + temp)
				{
					stars = chance.StarsLevel;
					break;
				}
				temp += chance.Chance;
			}
			// A rare roll replaces whatever star level came from the color chances.
			if (RareChance()) stars = 4;
			_familiarPhotoComplete(CollectName, stars);
		}

		private bool RareChance()
		{
			int chance = RandomUtils.Next(100);
			// The comparison is inclusive, so a roll equal to PhotoCameraRareChance still counts
			// as rare.
			if (chance <= ToolsDb.PhotoCameraRareChance)
			{
				return true;
			}
			return false;
		}
	}
}
