namespace DRARITEC.Patrol.InteractiveObject
{
    //ID косметических юнлоков и лок апгрейдов на локациях хххх7зз
    // 2D магазины, юнлоки npc, локапы npcхххх5

    //НЕ ТРОГАТЬ!!!! Потому что удаление реально потерю данных
    // 0 ID интектиный объекты — шифр пипл-11
    //14,15 — пустые болванки под будующие юнлоки косметические
    //0,63,64,65  — пустые болванки под будующие избушки и NPC
    public enum InteractiveObjectID
    {
        /// <summary>
        /// NPC_Attic_Book is 0, so an unset field reads as this object, not as none. Numbers 0 to
        /// 76 are all assigned except 24 and 43, and 0, 14, 15, 63, 64 and 65 each belong to a
        /// member.
        /// </summary>
        NPC_Attic_Book = 0,
        NPC_UnlockNPC = 50,

        NPC_Alyonka = 2,
        NPC_Varya = 3,
        NPC_Masha = 4,
        NPC_Snejka = 5,

        NPC_BusStop_Girls = 8,

        NPC_City_Board = 48,
        NPC_City_Cat = 12,
        NPC_City_Guide = 7,
        NPC_City_NPC2D_1 = 59,
        NPC_City_NPC2D_2 = 60,
        NPC_City_NPC2D_3 = 61,

        NPC_Park_Cat = 1,
        NPC_Park_Board = 10,

        NPC_Forest_Board = 49,
        NPC_Forest_Leshiy = 6,

        NPC_Park_NPC2D_1 = 62,
        NPC_Park_NPC2D_2 = 63,
        NPC_Park_NPC2D_3 = 64,

        /// <summary>
        /// UL_ members share names with UnlockID but not numbers: UL_City is 68 here and 1 &lt;&lt;
        /// 0 there.
        /// </summary>
        UL_Forest = 66,

        UL_Attic = 67,

        UL_City = 68,
        UL_City_ParkGate = 25,
        UL_City_SkatePark = 30,
        UL_City_Pier = 53,
        UL_City_Hut = 54,


        /// <summary>
        /// It is named LabirynthGate here, but UnlockID's counterpart is UL_Park_Labyrinth, so
        /// matching by name misses it.
        /// </summary>
        UL_Park_LabirynthGate = 9,
        UL_Park_BridgeToForest = 26,
        UL_Park_Lookout = 19,
        UL_Park_Lighthouse = 55, //Маяк
        UL_Park_WatermanMansion = 56, //Особняк

        UL_Forest_BusStop = 14,
        UL_Forest_Swamp = 57,
        UL_Forest_Heart = 58,
        UL_Forest_HauntedHouse = 13,
        UL_Forest_EntangledTree = 16,  // there is no such asset
        UL_Forest_BigDryTree = 69,

        //смещено влево на один
        UP_Attic_ChristmasTree = 52,
        /// <summary>
        /// UP_ numbers differ from LocationUpgradeID too: UP_Attic_Attic is 70 here and 35 there.
        /// </summary>
        UP_Attic_Attic = 70,

        UP_City_Beach = 38,// пляж на второй городской
        UP_City_PostOffice = 39,
        UP_City_Billboard = 40,
        UP_City_VendingMachine = 41,// доллар
        UP_City_Sewer = 42,
        UP_City_Cafe = 44,
        UP_City_SkatePark = 37,// скэйт-парк на второй городской
        /// <summary>
        /// Spelled Fountain here but Fontain in LocationUpgradeID, so name-based lookup between
        /// them fails.
        /// </summary>
        UP_City_SquareFountain = 36,// фонтан на второй городской


        UP_Park_Scene = 11,//парящий остров - теперь сцена
        UP_Park_Fair = 27,//деревянные качели на нижней (почему о_О) - теперь ярмарка
        UP_Park_Boats = 28,//Возрождение плавучего ресторана (боты) на нижней гор - теперь лодочная станция
        UP_Park_Playground = 29,
        UP_Park_LabirynthCats = 31, //(человек который любил котиков) - отсутствует такой ассет, переставил замочек
        UP_Park_Totems = 32,// вышка-тотем
        UP_Park_BridgeToCity = 33,// Возрождение дома над рекой нижняя горка
        UP_Park_Squirell = 34,// злая белка на нижней горке
        UP_Park_LabirynthTree = 35,// Дерево лабиринт на нижней горке

        UP_Forest_WayStone = 15,//разрушенный камень из игры Баньши
        UP_Forest_HubBridge = 17,//Возрождение шарманки на концертной площадки
        UP_Forest_NutTotem = 20,/// Нуттит вышка-тотем 
        UP_Forest_Stella = 21,//стелла на электрической будке
        UP_Forest_Web = 22,//разорванные сети на опушке
        UP_Forest_Well = 23,// замочек внутри колодца
        UP_Forest_Lake = 18,// Возрождение жемчужного озера на шарманке, теперь называется Возрождение Плюшевого озера 

        UP_Forest_BackStairs = 51, //Лестница за кухней
        UP_Forest_WoodGoblinHut = 71, //Изба леших
        UP_Forest_OwlHouse = 72, //Избушка совы
        UP_Forest_GnomesHouses = 73, //Избушки гномиков
        UP_Forest_FlyingShip = 74, //Парящий кораблик
        UP_Forest_TotemTree = 75, //Дерево тотем
        UP_Forest_BigDryTree = 76, //Дерево

        Shop_City_MainShop = 45,
        Shop_City_PhotoShop = 46,
        Shop_City_GardenShop = 47,

        
        Empty_Npc_WithoutPicture = 65, //дефольтный NPC призрак

        MO_Door_Kitchen = 77,

    }

    /// <summary>
    /// Npc is 0, the default for an unset InteractiveObjectType.
    /// </summary>
    public enum InteractiveObjectType
    {
        Npc,
        Shop2D,
        Unlock,
        LocationUpgrade,
        Shop
    }

    public enum TeleportState
    {
        Normal,     //по дефолту
        Teleporting
    }
}
