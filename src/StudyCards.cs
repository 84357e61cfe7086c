/*
 * Builds the set of "More apps" study cards that promote other apps from inside the running one,
 * alongside static card arrays for each category. GetAdvertCards checks the running app's id,
 * whether this is the full version, the current language and a per-app ad switch in AdControl.
 * Every card it returns is a demo card whose demoAppId names the app to open. All cards share the
 * "zMoreApps" resource path and the same scale factor.
 */
using UnityEngine;
using System.Collections.Generic;

public partial class StudyCards
{
	/// <summary>
	/// Card sets by category. Being public static, each array is shared by the whole process and
	/// stays null until something assigns it.
	/// </summary>
	public static StudyCardInfo[] animalsHome;
	public static StudyCardInfo[] animalsForest;
	public static StudyCardInfo[] animalsWorld;
	public static StudyCardInfo[] animalsFreeDemo;
	
	public static StudyCardInfo[] animalsHomeEx;
	public static StudyCardInfo[] animalsForestEx;
	public static StudyCardInfo[] animalsWorldEx;
	public static StudyCardInfo[] animalsBirds;
	public static StudyCardInfo[] animalsUnderwater;
	public static StudyCardInfo[] animalsInsects;
	
	public static StudyCardInfo[] demoCardsSaveAnimalsDemo;
	public static StudyCardInfo[] demoCardsAnimalsFreeDemo;

	public static StudyCardInfo[] demoCardsAnimalsFullDemo;
	public static StudyCardInfo[] demoCardsNature;
	public static StudyCardInfo[] demoCardsVegeFruits;
	public static StudyCardInfo[] demoCardsHumanFullDemo;
	public static StudyCardInfo[] demoCardsTransport;
		
	public static StudyCardInfo[] humanTransport;
	public static StudyCardInfo[] humanInstruments;
	public static StudyCardInfo[] humanProfessions;
	public static StudyCardInfo[] humanMusicalInstruments;
	public static StudyCardInfo[] humanTableware;
	public static StudyCardInfo[] humanFurniture;
	public static StudyCardInfo[] humanClothesFootwear;
	public static StudyCardInfo[] humanBuildings;


	public static StudyCardInfo[] natureBerries;
	public static StudyCardInfo[] natureFruits;
	public static StudyCardInfo[] natureVegetables;
	public static StudyCardInfo[] natureFlowers;
	public static StudyCardInfo[] natureMushrooms;
	public static StudyCardInfo[] natureNature;
	public static StudyCardInfo[] natureNaturalPhenomenons;
	public static StudyCardInfo[] natureSeasons;
	
	public static StudyCardInfo[] transInstruments;
	public static StudyCardInfo[] transProfessions;
	public static StudyCardInfo[] transMusicalInstruments;
	public static StudyCardInfo[] transTableware;
	public static StudyCardInfo[] transFurniture;
	public static StudyCardInfo[] transClothesFootwear;
	public static StudyCardInfo[] transBuildings;
		
	public static StudyCardInfo[] vegefruBerries;
	public static StudyCardInfo[] vegefruFlowers;
	public static StudyCardInfo[] vegefruMushrooms;
	public static StudyCardInfo[] vegefruNature;
	public static StudyCardInfo[] vegefruNaturalPhenomenons;
	public static StudyCardInfo[] vegefruSeasons;

	// Get advert cards for study card "More apps" to open in other app
	public static StudyCardInfo[] GetAdvertCards()
	{		
		// Cards are appended in check order: animals, human, nature, SaveAnimals, LearnToRead.
		// That gives at most five cards. If every check fails, the result is an empty array, not
		// null.
		List<StudyCardInfo> list = new List<StudyCardInfo>();
		
		// Each of the first three blocks covers a pair of apps. The whole block is skipped when
		// the running app is either member of the pair, so an app never promotes itself or its
		// sibling. For example, running Transport in either version adds no human-world card.
		if (AppInfo.Id != AppInfo.ID.LearnAnimalsEx && AppInfo.Id != AppInfo.ID.LearnAnimalsFree)
		{
			// Full builds promote the first app of the pair (here LearnAnimalsEx), free builds the
			// second (LearnAnimalsFree). Each card is still dropped if AdControl reports the ad
			// disabled for that target id.
			if (AppInfo.IsFullVersion)
			{
				if (AdControl.IsAdEnabledForStudyCard(AppInfo.ID.LearnAnimalsEx))
				{
					// The card's demoAppId must match the id passed to IsAdEnabledForStudyCard
					// just above. Otherwise the ad switch would control a card that opens a
					// different app.
					list.Add(new StudyCardInfo() {name = "APPNAME:LearnAnimals-Full", resName = "zAnimals", 
						demoCardInfo = new DemoCardInfo() { isDemoCard = true, demoMessageKind = DemoCardInfo.MessageKind.msgNone, demoAppId = AppInfo.ID.LearnAnimalsEx, demoResourcePath = "zMoreApps" }, 
						scaleFactor = new Vector3(0.0f, 0.08f, 0.77f)
					});
				}
			}
			else
			{
				if (AdControl.IsAdEnabledForStudyCard(AppInfo.ID.LearnAnimalsFree))
				{
					list.Add(new StudyCardInfo() {name = "APPNAME:LearnAnimals", resName = "zAnimalsFree", 
						demoCardInfo = new DemoCardInfo() { isDemoCard = true, demoMessageKind = DemoCardInfo.MessageKind.msgNone, demoAppId = AppInfo.ID.LearnAnimalsFree, demoResourcePath = "zMoreApps" }, 
						scaleFactor = new Vector3(0.0f, 0.08f, 0.77f)
					});
				}
			}
		}
		
		// Same pairing scheme: HumanWorld for full builds, Transport for free ones.
		if (AppInfo.Id != AppInfo.ID.HumanWorld && AppInfo.Id != AppInfo.ID.Transport )
		{
			if (AppInfo.IsFullVersion)
			{
				if (AdControl.IsAdEnabledForStudyCard(AppInfo.ID.HumanWorld))
				{
					list.Add(new StudyCardInfo() {name = "APPNAME:HumanWorld", resName = "zHuman", 
						demoCardInfo = new DemoCardInfo() { isDemoCard = true, demoMessageKind = DemoCardInfo.MessageKind.msgNone, demoAppId = AppInfo.ID.HumanWorld, demoResourcePath = "zMoreApps" },
						scaleFactor = new Vector3(0.0f, 0.08f, 0.77f)
					});
				}
			}
			else
			{
				if (AdControl.IsAdEnabledForStudyCard(AppInfo.ID.Transport))
				{
					list.Add(new StudyCardInfo() {name = "APPNAME:Transport", resName = "zTransport", 
						demoCardInfo = new DemoCardInfo() { isDemoCard = true, demoMessageKind = DemoCardInfo.MessageKind.msgNone, demoAppId = AppInfo.ID.Transport, demoResourcePath = "zMoreApps" }, 
						scaleFactor = new Vector3(0.0f, 0.08f, 0.77f)
					});
				}
			}
		}
		
		if (AppInfo.Id != AppInfo.ID.Nature && AppInfo.Id != AppInfo.ID.VegeFruits)
		{
			if (AppInfo.IsFullVersion)
			{
				if (AdControl.IsAdEnabledForStudyCard(AppInfo.ID.Nature))
				{
					list.Add(new StudyCardInfo() {name = "APPNAME:Nature", resName = "zNature", imageCopyright = new CopyrightInfo(),
						demoCardInfo = new DemoCardInfo() { isDemoCard = true, demoMessageKind = DemoCardInfo.MessageKind.msgNone, demoAppId = AppInfo.ID.Nature, demoResourcePath = "zMoreApps" }, 
						scaleFactor = new Vector3(0.0f, 0.08f, 0.77f)
					});
				}
			}
			else
			{
				if (AdControl.IsAdEnabledForStudyCard(AppInfo.ID.VegeFruits))
				{
					list.Add(new StudyCardInfo() {name = "APPNAME:VegeFruits", resName = "zVegeFruits", imageCopyright = new CopyrightInfo(),
						demoCardInfo = new DemoCardInfo() { isDemoCard = true, demoMessageKind = DemoCardInfo.MessageKind.msgNone, demoAppId = AppInfo.ID.VegeFruits, demoResourcePath = "zMoreApps" }, 
						scaleFactor = new Vector3(0.0f, 0.08f, 0.77f)
					});
				}
			}
		}

		// SaveAnimals is offered only for the RU and UK languages. This check ignores the app id
		// and version, so even a free build can show it.
		if (Language.CurrentLanguage() == LanguageCode.RU || Language.CurrentLanguage() == LanguageCode.UK)
		{
			if (AdControl.IsAdEnabledForStudyCard(AppInfo.ID.SaveAnimalsFree))
			{
				list.Add(new StudyCardInfo() { name = "APPNAME:SaveAnimals", resName = "zSaveAnimals", imageCopyright = new CopyrightInfo(),
					demoCardInfo = new DemoCardInfo() { isDemoCard = true, demoMessageKind = DemoCardInfo.MessageKind.msgNone, demoAppId = AppInfo.ID.SaveAnimalsFree, demoResourcePath = "zMoreApps" },
					scaleFactor = new Vector3(0.0f, 0.08f, 0.77f)
				});
			}
		}

		// LearnToRead is checked for every app, gated only by its ad switch.
		if (AdControl.IsAdEnabledForStudyCard(AppInfo.ID.LearnToRead))
		{
			list.Add(new StudyCardInfo() { name = "APPNAME:LearnToRead", resName = "zLearnToRead", imageCopyright = new CopyrightInfo(),
				demoCardInfo = new DemoCardInfo() { isDemoCard = true, demoMessageKind = DemoCardInfo.MessageKind.msgNone, demoAppId = AppInfo.ID.LearnToRead, demoResourcePath = "zMoreApps" },
				scaleFactor = new Vector3(0.0f, 0.08f, 0.77f)
			});
		}

		// A new array is built on each call, so callers can keep or change it without affecting
		// later calls.
		return list.ToArray();
	}
}
