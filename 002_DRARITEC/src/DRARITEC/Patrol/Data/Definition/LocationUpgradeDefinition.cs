using DRARITEC.Multiresolution;

namespace DRARITEC.Patrol.Data.Definition
{
    /// <summary>
    /// Numbers are explicit and not in declaration order; changing a number changes what any stored
    /// integer maps to.
    /// </summary>
    public enum LocationUpgradeID
    {
        /// <summary>
        /// Nothing is 0, so an unset field reads as no upgrade.
        /// </summary>
        Nothing = 0,

        /// <summary>
        /// The numbers not yet used are 3, 6, 11, 15, 22 and 28; the highest is 39.
        /// </summary>
        UP_Attic_ChristmasTree = 33,
        /// <summary>
        /// UP_Attic_Attic is 35 here but 70 in InteractiveObjectID, so casting between the two
        /// enums gives the wrong member.
        /// </summary>
        UP_Attic_Attic = 35,

        //Город
        UP_City_Beach = 23,
        UP_City_PostOffice = 24,
        UP_City_Billboard = 25,
        UP_City_VendingMachine = 26,
        UP_City_Sewer = 27,
        UP_City_Cafe = 29,
        UP_City_SkatePark = 30,
        UP_City_SquareFontain = 21, // Замочить хулигана

        //Парк
        UP_Park_Scene = 1, // Возрождение сцены. 
        UP_Park_Fair = 12, // Возрождение центра парка
        UP_Park_Boats = 13, // Возрождение лодочной станции
        UP_Park_Playground = 14, //Возрождение детской площадки
        UP_Park_LabirynthCats = 16, // Человек который знал ваиных котов
        UP_Park_Totems = 17, // Возрождение башни олигархов
        UP_Park_BridgeToCity = 18, //Возрождение крытого мостика 
        UP_Park_Squirell = 19, // Злое дупло, белка
        UP_Park_LabirynthTree = 20, // Как дерево срубили

        //Лес
        UP_Forest_WayStone = 2, // Камень с письменами. Починить камень
        Up_Forest_HubBridge = 4, // Шарманку в мост
        UP_Forest_NutTotem = 7, // Штука в дупле
        UP_Forest_Stella = 8, //Стелла на линии электропередач
        UP_Forest_Web = 9, //Плохая паутина
        UP_Forest_Well = 10, //Внутри колодца
        UP_Forest_Lake = 5, // Сомнительное озеро

        //NEW
        UP_Forest_BackStairs = 31, //Лестница за кухней
        UP_Forest_WoodGoblinHut = 32, //Изба леших
        UP_Forest_OwlHouse = 34, //Избушка совы
        UP_Forest_GnomesHouses = 36, //Избушки гномиков
        UP_Forest_FlyingShip = 37, //Парящий кораблик
        UP_Forest_TotemTree = 38, //Дерево тотем
        UP_Forest_BigDryTree = 39, //Дерево

    }

    /// <summary>
    /// Состояние улучшения локации
    /// </summary>
    public enum LocationUpgradeState
    {
        Ready = 0,
        InProgress = 1,
        Finished = 2,
        Complete = 3,
    }
}
