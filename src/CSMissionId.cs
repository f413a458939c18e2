/// <summary>
/// Mission ids: None, then the missions in level board order, so a level button's Level number is
/// its mission. Progress is saved and synced by name.
/// </summary>
public enum CSMissionId
{
    None = 0,

    Tutorial_1_1,
    Tutorial_1_2,
    Tutorial_1_3,
    Tutorial_1_4,
    Tutorial_1_5,
    Tutorial_1_6,
    Tutorial_1_7,
    Tutorial_1_8,

    Chapter_2_1,
    Chapter_2_2,
    Chapter_2_3,
    Chapter_2_4,
    Chapter_2_5,
    Chapter_2_6,
    Chapter_2_7,
    Chapter_2_8,

    Chapter_3_1,
    Chapter_3_2,
    Chapter_3_3,
    Chapter_3_4,
    Chapter_3_5,
    Chapter_3_6,
    Chapter_3_7,
    Chapter_3_8,

    Chapter_4_0,
    Chapter_4_01,
    Chapter_4_1,
    Chapter_4_2,
    Chapter_4_2_1,
    Chapter_4_3,
    Chapter_4_4,
    Chapter_4_5,
    Chapter_4_6,
    Chapter_4_7,
    Chapter_4_8,

    Chapter_5_1,
    Chapter_5_2,
    Chapter_5_3,
    Chapter_5_4,
    Chapter_5_5,
    Chapter_5_6,
    Chapter_5_7,
    Chapter_5_8,
    Chapter_5_9,
    Chapter_5_10,
}
