/*
 * Fills the static card arrays the first time StudyCards is used. Each main menu set gets six
 * cards. Each demo set gets a few cards of the promoted app, then one card that stands for the
 * app. Cards builds a set from name/resName pairs, and Demo appends the app's card, so that card
 * is always last. The Russian strings are only default names: StudyCardInfo.name first looks up
 * resName in the current language's section Cards.
 */
using UnityEngine;

// The card data of Human World: the sets of its main menu and the demo sets of the apps it promotes
public partial class StudyCards
{
	static StudyCards()
	{
		humanTransport = new StudyCardInfo[] {
			new StudyCardInfo("Автобус", "bus") { imageCopyright = new CopyrightInfo("CC BY-SA 4.0", "https://example.org/photos/bus") },
			new StudyCardInfo("Машина", "car") { imageCopyright = new CopyrightInfo("CC0 1.0", "https://example.org/photos/car") },
			new StudyCardInfo("Поезд", "train"),
			new StudyCardInfo("Самолёт", "plane"),
			new StudyCardInfo("Корабль", "ship"),
			new StudyCardInfo("Велосипед", "bicycle"),
		};
		humanInstruments = Cards("Молоток", "hammer", "Пила", "saw", "Отвёртка", "screwdriver", "Топор", "axe", "Лопата", "shovel", "Плоскогубцы", "pliers");
		humanProfessions = Cards("Врач", "doctor", "Учитель", "teacher", "Повар", "cook", "Пожарный", "firefighter", "Строитель", "builder", "Полицейский", "policeman");
		humanMusicalInstruments = Cards("Гитара", "guitar", "Пианино", "piano", "Барабан", "drum", "Скрипка", "violin", "Труба", "trumpet", "Флейта", "flute");
		humanTableware = Cards("Чашка", "cup", "Тарелка", "plate", "Ложка", "spoon", "Вилка", "fork", "Кастрюля", "pot", "Чайник", "kettle");
		humanFurniture = Cards("Стол", "table", "Стул", "chair", "Кровать", "bed", "Диван", "sofa", "Шкаф", "wardrobe", "Полка", "shelf");
		humanClothesFootwear = Cards("Рубашка", "shirt", "Брюки", "trousers", "Платье", "dress", "Шапка", "hat", "Сапоги", "boots", "Куртка", "jacket");
		humanBuildings = Cards("Дом", "house", "Школа", "school", "Больница", "hospital", "Магазин", "shop", "Башня", "tower", "Мост", "bridge");

		// Each demo set ends with its app's card, so three animal cards give four entries. The
		// "APPNAME:" string is the card's fallback text key, which StudyCardInfo.name looks up
		// when the language has no entry for its resName.
		demoCardsAnimalsFullDemo = Demo(Cards("Кошка", "cat", "Собака", "dog", "Корова", "cow"), "APPNAME:LearnAnimals-Full", "zAnimals", AppInfo.ID.LearnAnimalsEx);
		demoCardsNature = Demo(Cards("Яблоко", "apple", "Ромашка", "daisy", "Радуга", "rainbow"), "APPNAME:Nature", "zNature", AppInfo.ID.Nature);
		demoCardsSaveAnimalsDemo = Demo(Cards("Лиса", "fox", "Сова", "owl"), "APPNAME:SaveAnimals", "zSaveAnimals", AppInfo.ID.SaveAnimalsFree);
	}

	// cards from pairs of name and resName
	static StudyCardInfo[] Cards(params string[] namesAndResNames)
	{
		// Integer division drops an unpaired last string, so seven strings give three cards.
		StudyCardInfo[] cards = new StudyCardInfo[namesAndResNames.Length / 2];
		for (int i = 0; i < cards.Length; ++i)
		{
			// Even indices are names and odd ones resNames, so ("Кошка", "cat") becomes the card
			// with resName "cat".
			cards[i] = new StudyCardInfo(namesAndResNames[2 * i], namesAndResNames[2 * i + 1]);
		}
		return cards;
	}

	// the cards, then the demo card of the app (its resName is the demo set's resource path)
	static StudyCardInfo[] Demo(StudyCardInfo[] cards, string name, string resName, AppInfo.ID appId)
	{
		StudyCardInfo[] demo = new StudyCardInfo[cards.Length + 1];
		// The given cards keep their order and positions 0 to Length-1, which leaves the last slot
		// free for the app's card.
		cards.CopyTo(demo, 0);
		// demoResourcePath repeats resName. In scaleFactor, y 0.08 shifts the picture by 0.08 of
		// the screen and z 0.77 sets its size, following the meaning given on the StudyCardInfo
		// field.
		demo[cards.Length] = new StudyCardInfo(name, resName) {
			demoCardInfo = new DemoCardInfo() { isDemoCard = true, demoMessageKind = DemoCardInfo.MessageKind.msgNone, demoAppId = appId, demoResourcePath = resName },
			scaleFactor = new Vector3(0.0f, 0.08f, 0.77f)
		};
		return demo;
	}
}
