/*
 * Serializable data for Unity: an array of per-level entries, each with an index, a motor_min and
 * motor_max value and further tuning fields.
 */
using UnityEngine;

[System.Serializable]
public class json_level_config
{
    public LevelConfig[] levels;

    [System.Serializable]
    public class LevelConfig
    {
        public int index;
        public float motor_min;
        public float motor_max;
        public float heavy_percent;
        public float switch_line_frequency;
        public string enemy_line_order;
    }
}
