/*
 * Describes one deck of study cards, filled in entirely by LoadById from a fixed string id. The
 * constructor passes its id to LoadById. LoadById is a switch that sets the resource path, the
 * card array taken from StudyCards, the main card and the demo and auto-start settings. Many cases
 * choose between two StudyCards arrays based on AppInfo.IsFullVersion, so the same id gives a
 * different deck in free and full builds. Unknown ids fall back to a default deck chosen by
 * AppInfo.Id. The name property reads mainCardInfo, which every branch of LoadById assigns.
 */
using System;
using System.Xml.Serialization;
using UnityEngine;

[Serializable]
public class CardSetInfo
{
	/// <summary>
	/// Path string assigned per id. It usually equals the id, but not always: "zAnimalsFull" maps
	/// to "zAnimals", and "NaturalPhenomenons" maps to "Natural Phenomenons" with a space.
	/// </summary>
	public string resourcePath;
    /// <summary>
    /// Cards of the deck. This is assigned straight from StudyCards arrays, and arrays are
    /// reference types, so several decks can hold the same array object. In the free version,
    /// Birds, Insects and Underwater all point at animalsFreeDemo.
    /// </summary>
    public StudyCardInfo[] cardSet;
	/// <summary>
	/// Cover card of the deck; its resName is the key the name property localizes.
	/// </summary>
	public StudyCardInfo mainCardInfo;
    /// <summary>
    /// Set to true by the z-prefixed cases. Other cases set it only in the free version, where they
    /// substitute a reduced array.
    /// </summary>
    public bool isDemoCardset;
    /// <summary>
    /// Stays true for every id except Seasons.
    /// </summary>
    public bool RandomizeCardsOnExam = true;
    // 0-based index (position in cards array) of card to make auto scroll if corresponding app needs this
    public int autoScrollIdx;
    /// <summary>
    /// Only the z-prefixed cases assign this. zMoreApps sets NOT_DEFINED explicitly, and every
    /// other case leaves the initializer value.
    /// </summary>
    public AppInfo.ID autoStartAppId = AppInfo.ID.NOT_DEFINED;

    /// <summary>
    /// Loads at once, so a new instance always has resourcePath, cardSet and mainCardInfo set. The
    /// bool that LoadById returns is ignored.
    /// </summary>
    public CardSetInfo(string id)
    {
		LoadById(id);
	}

	#region field proxy

	/// <summary>
	/// Localized deck title: it looks up mainCardInfo.resName in the "Cards" table through
	/// Language.Get. Every LoadById path assigns mainCardInfo, so this can be read right after
	/// construction.
	/// </summary>
	public string name
	{
		get { return Language.Get(mainCardInfo.resName, "Cards"); }
	}

	#endregion

	#region other

	/// <summary>
	/// Maps an id to deck settings. Each case assigns only the fields it names. Fields a case omits
	/// keep their current values, which after the constructor are the initializers: isDemoCardset
	/// false, autoScrollIdx 0, RandomizeCardsOnExam true, autoStartAppId NOT_DEFINED. A second call
	/// on the same instance therefore keeps such values from the previous id. The method returns
	/// true on every path, including unknown ids.
	/// </summary>
	public bool LoadById(string id)
	{
		switch(id)
		{
		case "zMoreApps":
			resourcePath = "zMoreApps";
			isDemoCardset = true;
			autoStartAppId = AppInfo.ID.NOT_DEFINED;
			// Unlike every other case, the cards come from a method call rather than from a
			// StudyCards field.
			cardSet = StudyCards.GetAdvertCards();
			mainCardInfo = new StudyCardInfo("More Apps", "zMoreApps");
			mainCardInfo.imageCopyright = new CopyrightInfo(string.Empty, string.Empty);
			break;
		case "zAnimalsFull":
			resourcePath = "zAnimals";
			isDemoCardset = true;
			autoStartAppId = AppInfo.ID.LearnAnimalsEx;
			cardSet = StudyCards.demoCardsAnimalsFullDemo;
			mainCardInfo = new StudyCardInfo("Малыш учит животных", "zAnimals");
			mainCardInfo.imageCopyright = new CopyrightInfo(string.Empty, string.Empty);
			break;
		case "zAnimalsFree":
			resourcePath = "zAnimalsFree";
			isDemoCardset = true;
			autoStartAppId = AppInfo.ID.LearnAnimalsFree;
			cardSet = StudyCards.demoCardsAnimalsFreeDemo;
			mainCardInfo = new StudyCardInfo("Малыш учит животных", "zAnimalsFree");
			mainCardInfo.imageCopyright = new CopyrightInfo(string.Empty, string.Empty);
			break;
		case "zNature":
			resourcePath = "zNature";
			isDemoCardset = true;
			autoStartAppId = AppInfo.ID.Nature;
			cardSet = StudyCards.demoCardsNature;
			mainCardInfo = new StudyCardInfo("Природа для Малышей", "zNature");
			mainCardInfo.imageCopyright = new CopyrightInfo(string.Empty, string.Empty);
			break;
		case "zVegeFruits":
			resourcePath = "zVegeFruits";
			isDemoCardset = true;
			autoStartAppId = AppInfo.ID.VegeFruits;
			cardSet = StudyCards.demoCardsVegeFruits;
			mainCardInfo = new StudyCardInfo("Учим овощи и фрукты", "zVegeFruits");
			mainCardInfo.imageCopyright = new CopyrightInfo(string.Empty, string.Empty);
			break;
		case "zHuman":
			resourcePath = "zHuman";
			isDemoCardset = true;
			autoStartAppId = AppInfo.ID.HumanWorld;
			cardSet = StudyCards.demoCardsHumanFullDemo;
			mainCardInfo = new StudyCardInfo("Мир Людей для Малышей", "zHuman");
			mainCardInfo.imageCopyright = new CopyrightInfo(string.Empty, string.Empty);
			break;
        case "zTransport":
			resourcePath = "zTransport";
			isDemoCardset = true;
			autoStartAppId = AppInfo.ID.Transport;
			cardSet = StudyCards.demoCardsTransport;
			mainCardInfo = new StudyCardInfo("Машины для малышей", "zTransport");
			mainCardInfo.imageCopyright = new CopyrightInfo(string.Empty, string.Empty);
			break;
		case "zSaveAnimals":
			resourcePath = "zSaveAnimals";
			isDemoCardset = true;
			autoStartAppId = AppInfo.ID.SaveAnimalsFree;
			cardSet = StudyCards.demoCardsSaveAnimalsDemo;
			mainCardInfo = new StudyCardInfo("Учись читать, спасай зверей", "zSaveAnimals");
			mainCardInfo.imageCopyright = new CopyrightInfo(string.Empty, string.Empty);
			break;
        case "zLearnToRead":
			resourcePath = "zLearnToRead";
			isDemoCardset = true;
			autoStartAppId = AppInfo.ID.LearnToRead;
			// A one-card deck is built inline instead of being taken from StudyCards. Its card
			// carries a DemoCardInfo flagged as a demo that names LearnToRead and the same
			// resource path.
			cardSet = new StudyCardInfo[] { new StudyCardInfo("zLearnToRead", "zLearnToRead") { demoCardInfo = new DemoCardInfo() { isDemoCard = true, demoAppId = AppInfo.ID.LearnToRead, demoResourcePath = "zLearnToRead" } } };
			mainCardInfo = new StudyCardInfo("zLearnToRead", "zLearnToRead");
			mainCardInfo.imageCopyright = new CopyrightInfo(string.Empty, string.Empty);
            break;
        case "AnimalsHome":
            resourcePath = "AnimalsHome";
            // The full and free versions pick between the Ex and plain arrays, but isDemoCardset
            // is not touched here, so it stays false in both.
            cardSet = AppInfo.IsFullVersion ? StudyCards.animalsHomeEx : StudyCards.animalsHome;
            mainCardInfo = new StudyCardInfo("Домашние животные", "animals_home");
            mainCardInfo.imageCopyright = new CopyrightInfo(string.Empty, string.Empty);
            break;
        case "AnimalsWorld":
            resourcePath = "AnimalsWorld";
            cardSet =  AppInfo.IsFullVersion ? StudyCards.animalsWorldEx : StudyCards.animalsWorld;
            mainCardInfo = new StudyCardInfo("Животные мира", "animals_world");
            mainCardInfo.imageCopyright = new CopyrightInfo(string.Empty, string.Empty);
            break;
        case "AnimalsForest":
            resourcePath = "AnimalsForest";
            cardSet = AppInfo.IsFullVersion ? StudyCards.animalsForestEx : StudyCards.animalsForest;
            mainCardInfo = new StudyCardInfo("Животные леса", "animals_forest");
            mainCardInfo.imageCopyright = new CopyrightInfo(string.Empty, string.Empty);
            break;
        case "Birds":
            resourcePath = "Birds";
            isDemoCardset = !AppInfo.IsFullVersion;
            cardSet = AppInfo.IsFullVersion ? StudyCards.animalsBirds : StudyCards.animalsFreeDemo;
            // In the free version, Birds, Insects and Underwater all load animalsFreeDemo and
            // differ only in the starting card: autoScrollIdx is 0, 1 and 2 respectively. The full
            // version loads the topic's own array and uses index 0 for all three.
            autoScrollIdx = AppInfo.IsFullVersion ? 0 : 0;
            mainCardInfo = new StudyCardInfo("Птицы", "birds");
            mainCardInfo.imageCopyright = new CopyrightInfo(string.Empty, string.Empty);
            break;
        case "Insects":
            resourcePath = "Insects";
            isDemoCardset = !AppInfo.IsFullVersion;
            cardSet = AppInfo.IsFullVersion ? StudyCards.animalsInsects : StudyCards.animalsFreeDemo;
            autoScrollIdx = AppInfo.IsFullVersion ? 0 : 1;
            mainCardInfo = new StudyCardInfo("Насекомые", "insects");
            mainCardInfo.imageCopyright = new CopyrightInfo(string.Empty, string.Empty);
            break;
        case "Underwater":
            resourcePath = "Underwater";
            isDemoCardset = !AppInfo.IsFullVersion;
            cardSet = AppInfo.IsFullVersion ? StudyCards.animalsUnderwater : StudyCards.animalsFreeDemo;
            autoScrollIdx = AppInfo.IsFullVersion ? 0 : 2;
            mainCardInfo = new StudyCardInfo("Подводный мир", "underwater");
            mainCardInfo.imageCopyright = new CopyrightInfo(string.Empty, string.Empty);
            break;
        // Fruits and Vegetables use the same array in both versions and are never flagged as demo.
        case "Fruits":
			resourcePath = "Fruits";
            cardSet = StudyCards.natureFruits;
            mainCardInfo = new StudyCardInfo("Фрукты", "Fruits");
            mainCardInfo.imageCopyright = new CopyrightInfo(string.Empty, string.Empty);
            break;
        case "Vegetables":
            resourcePath = "Vegetables";
            cardSet = StudyCards.natureVegetables;
            mainCardInfo = new StudyCardInfo("Овощи", "Vegetables");
            mainCardInfo.imageCopyright = new CopyrightInfo(string.Empty, string.Empty);
            break;
        case "Berries":
            resourcePath = "Berries";
            // For Berries through Seasons, the free version substitutes the matching vegefru array
            // and sets isDemoCardset.
            isDemoCardset = !AppInfo.IsFullVersion;
            cardSet = AppInfo.IsFullVersion ? StudyCards.natureBerries : StudyCards.vegefruBerries;
            mainCardInfo = new StudyCardInfo("Ягоды", "Berries");
            mainCardInfo.imageCopyright = new CopyrightInfo(string.Empty, string.Empty);
            break;
        case "Flowers":
            resourcePath = "Flowers";
            isDemoCardset = !AppInfo.IsFullVersion;
            cardSet = AppInfo.IsFullVersion ? StudyCards.natureFlowers : StudyCards.vegefruFlowers;
            mainCardInfo = new StudyCardInfo("Цветы", "Flowers");
            mainCardInfo.imageCopyright = new CopyrightInfo(string.Empty, string.Empty);
            break;
        case "Mushrooms":
            resourcePath = "Mushrooms";
            isDemoCardset = !AppInfo.IsFullVersion;
            cardSet = AppInfo.IsFullVersion ? StudyCards.natureMushrooms : StudyCards.vegefruMushrooms;
            mainCardInfo = new StudyCardInfo("Грибы", "Mushrooms");
            mainCardInfo.imageCopyright = new CopyrightInfo(string.Empty, string.Empty);
            break;
        case "Nature":
            resourcePath = "Nature";
            isDemoCardset = !AppInfo.IsFullVersion;
            cardSet = AppInfo.IsFullVersion ? StudyCards.natureNature : StudyCards.vegefruNature;
            mainCardInfo = new StudyCardInfo("Природа", "Nature");
            mainCardInfo.imageCopyright = new CopyrightInfo(string.Empty, string.Empty);
            break;
        case "NaturalPhenomenons":
            // The resource path contains a space that the id lacks, so the two strings must not be
            // interchanged.
            resourcePath = "Natural Phenomenons";
            isDemoCardset = !AppInfo.IsFullVersion;
            cardSet = AppInfo.IsFullVersion ? StudyCards.natureNaturalPhenomenons : StudyCards.vegefruNaturalPhenomenons;
            mainCardInfo = new StudyCardInfo("Явления Природы", "Natural Phenomenons");
            mainCardInfo.imageCopyright = new CopyrightInfo(string.Empty, string.Empty);
            break;
        case "Seasons":
            resourcePath = "Seasons";
            isDemoCardset = !AppInfo.IsFullVersion;
            cardSet = AppInfo.IsFullVersion ? StudyCards.natureSeasons : StudyCards.vegefruSeasons;
            mainCardInfo = new StudyCardInfo("Времена года", "Seasons");
            mainCardInfo.imageCopyright = new CopyrightInfo(string.Empty, string.Empty);
            // This is the only case that sets RandomizeCardsOnExam to false.
            RandomizeCardsOnExam = false;
            break;
		// Transport uses humanTransport in both versions and never sets the demo flag.
		case "Transport":
			resourcePath = "Transport";
            cardSet = StudyCards.humanTransport;
            mainCardInfo = new StudyCardInfo("Транспорт", "Transport");
            mainCardInfo.imageCopyright = new CopyrightInfo(string.Empty, string.Empty);
            break;
		// Instruments through Buildings follow the same free/full pattern with the trans arrays.
		// Unlike the cases above, they do not assign mainCardInfo.imageCopyright.
		case "Instruments":
            resourcePath = "Instruments";
            isDemoCardset = !AppInfo.IsFullVersion;
            cardSet = AppInfo.IsFullVersion ? StudyCards.humanInstruments : StudyCards.transInstruments;
            mainCardInfo = new StudyCardInfo("Инструменты", "Instruments");
            break;
		case "Professions":
            resourcePath = "Professions";
            isDemoCardset = !AppInfo.IsFullVersion;
            cardSet = AppInfo.IsFullVersion ? StudyCards.humanProfessions : StudyCards.transProfessions;
            mainCardInfo = new StudyCardInfo("Профессии", "Professions");
            break;
		case "Musical Instruments":
            resourcePath = "Musical Instruments";
            isDemoCardset = !AppInfo.IsFullVersion;
            cardSet = AppInfo.IsFullVersion ? StudyCards.humanMusicalInstruments : StudyCards.transMusicalInstruments;
            mainCardInfo = new StudyCardInfo("Музыкальные Инструменты", "Musical Instruments");
            break;
		case "Tableware":
            resourcePath = "Tableware";
            isDemoCardset = !AppInfo.IsFullVersion;
            cardSet = AppInfo.IsFullVersion ? StudyCards.humanTableware : StudyCards.transTableware;
            mainCardInfo = new StudyCardInfo("Посуда", "Tableware");
            break;
		case "Furniture":
            resourcePath = "Furniture";
            isDemoCardset = !AppInfo.IsFullVersion;
            cardSet = AppInfo.IsFullVersion ? StudyCards.humanFurniture : StudyCards.transFurniture;
            mainCardInfo = new StudyCardInfo("Мебель", "Furniture");
            break;
		case "Clothes":
            resourcePath = "Clothes";
            isDemoCardset = !AppInfo.IsFullVersion;
            cardSet = AppInfo.IsFullVersion ? StudyCards.humanClothesFootwear : StudyCards.transClothesFootwear;
            mainCardInfo = new StudyCardInfo("Одежда и обувь", "Clothes");
            break;
		case "Buildings":
            resourcePath = "Buildings";
            isDemoCardset = !AppInfo.IsFullVersion;
            cardSet = AppInfo.IsFullVersion ? StudyCards.humanBuildings : StudyCards.transBuildings;
            mainCardInfo = new StudyCardInfo("Строения", "Buildings");
            break;
        // For an unknown id, the code logs it and then picks a fallback deck from the running
        // app's AppInfo.Id. Each fallback repeats the settings of the Fruits, Buildings, Transport
        // or AnimalsForest case, so edits to those cases need to be copied here. For example, an
        // unknown id in the HumanWorld app gives the Buildings deck, flagged as demo in the free
        // version.
        default:
            Debug.Log("CardSetInfo.LoadById: unknown id = " + id);
            switch (AppInfo.Id)
            {
                case AppInfo.ID.Nature:
                case AppInfo.ID.VegeFruits:
					resourcePath = "Fruits";
                    cardSet = StudyCards.natureFruits;
                    mainCardInfo = new StudyCardInfo("Фрукты", "Fruits");
                    mainCardInfo.imageCopyright = new CopyrightInfo(string.Empty, string.Empty);
                    break;
                case AppInfo.ID.HumanWorld:
				    resourcePath = "Buildings";
                    isDemoCardset = !AppInfo.IsFullVersion;
                    cardSet = AppInfo.IsFullVersion ? StudyCards.humanBuildings : StudyCards.transBuildings;
                    mainCardInfo = new StudyCardInfo("Строения", "Buildings");
                    break;
                case AppInfo.ID.Transport:
					resourcePath = "Transport";
                    cardSet = StudyCards.humanTransport;
                    mainCardInfo = new StudyCardInfo("Транспорт", "Transport");
                    mainCardInfo.imageCopyright = new CopyrightInfo(string.Empty, string.Empty);
                    break;
                // Any app not listed above, including the LearnAnimals and SaveAnimals ids, falls
                // back to the AnimalsForest deck.
                default:
					resourcePath = "AnimalsForest";
                    cardSet = AppInfo.IsFullVersion ? StudyCards.animalsForestEx : StudyCards.animalsForest;
                    mainCardInfo = new StudyCardInfo("Животные леса", "animals_forest");
                    mainCardInfo.imageCopyright = new CopyrightInfo(string.Empty, string.Empty);
                    break;
            }
            break;
		}
		return true;
	}

	#endregion
}
