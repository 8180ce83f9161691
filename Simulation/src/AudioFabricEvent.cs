/// <summary>
/// Maps AudioFabricGameEvents values to event name strings by position in one static array. Name is
/// the only lookup: it casts the enum value to int and indexes StringEvents. The array and the enum
/// must therefore be kept in the same order. No other state is involved.
/// </summary>
public class AudioFabricEvent
{
    /// <summary>
    /// Order is the contract: entry k is the name for the enum member whose value is k, so
    /// Play_ar_fire belongs to value 0 and Play_cannon_explosion to value 5. The 124 entries cover
    /// values 0 to 123. Inserting or removing a string shifts the name returned for every later
    /// value, so each change here must be matched at the same position in the enum. The array is
    /// public, static and not readonly, so replacing it or editing an element changes what Name
    /// returns for every caller in the process.
    /// </summary>
    public static string[] StringEvents = new string[]
        {
            "Play_ar_fire",
            "Play_ar_fire_frost_start",
            "Play_ar_fire_plasma_start",
            "Play_ar_fire_railgun_start",
            "Play_ar_fire_spore_start",
            "Play_cannon_explosion",
            "Play_cannon_release",
            "Play_cannon_release_frost",
            "Play_cannon_spin_long_start",
            "Play_cannon_spin_long_stop",
            "Play_cannon_spin_short_start",
            "Play_cannon_spin_short_stop",
            "Play_consumable_active_time_out",
            "Play_consumable_active_time_out_2",
            "Play_consumable_allies_boost",
            "Play_consumable_allies_boost_avg",
            "Play_consumable_enraged_release",
            "Play_consumable_enraged_warning",
            "Play_consumable_esmp_hit",
            "Play_consumable_freeze_ice_thaw",
            "Play_consumable_freeze_warning",
            "Play_consumable_goryOpponentLoseXP",
            "Play_consumable_goryOpponentLoseXP_avg",
            "Play_consumable_goryPlayerGetXP",
            "Play_consumable_goryPlayerGetXP_avg",
            "Play_consumable_inactive_time_out",
            "Play_consumable_inactive_time_out_2",
            "Play_consumable_installing",
            "Play_consumable_installing_avg",
            "Play_consumable_install_complete",
            "Play_consumable_install_complete_2",
            "Play_consumable_install_error",
            "Play_consumable_install_error_2",
            "Play_consumable_nianni",
            "Play_consumable_nova_chainster_warning",
            "Play_consumable_nova_consumable_active",
            "Play_consumable_nova_countdown",
            "Play_consumable_nova_countdown_alert",
            "Play_consumable_nova_countdown_alert_2",
            "Play_consumable_nova_countdown_voice",
            "Play_consumable_nova_explode",
            "Play_consumable_nova_installing",
            "Play_consumable_nova_not_installed",
            "Play_consumable_nova_release",
            "Play_consumable_probe_return",
            "Play_consumable_probe_scout",
            "Play_consumable_repairing",
            "Play_consumable_repairing_avg",
            "Play_consumable_repair_complete",
            "Play_consumable_repair_complete_2",
            "Play_consumable_repair_error",
            "Play_consumable_repair_error_2",
            "Play_consumable_repair_us_dead",
            "Play_consumable_repair_us_dead_2",
            "Play_consumable_repair_us_dead_avg",
            "Play_consumable_spawn_activate",
            "Play_consumable_spawn_activate_2",
            "Play_consumable_spawn_activate_3",
            "Play_consumable_spawn_resume",
            "Play_consumable_spec_kill",
            "Play_consumable_spec_kill_2",
            "Play_consumable_spec_kill_3",
            "Play_consumable_stun",
            "Play_consumable_stun_2",
            "Play_consumable_stun_3",
            "Play_consumable_us_boost",
            "Play_consumable_us_boost_avg",
            "Play_consumable_uninstalling",
            "Play_consumable_uninstalling_avg",
            "Play_debris_explosion_first_release",
            "Play_debris_explosion_second_release",
            "Play_debris_explosion_third_release",
            "Play_death_bomb_build_up_start",
            "Play_death_bomb_build_up_stop",
            "Play_death_bomb_explosion",
            "Play_effect_small_pistons_01",
            "Play_effect_small_pistons_02",
            "Play_engine_burst",
            "Play_engine_burst_stop",
            "Play_engine_start",
            "Play_engine_stalling",
            "Play_engine_stop",
            "Play_engine_stop_stalling",
            "Play_execution_aero_destroy",
            "Play_execution_aero_flak_attack",
            "Play_execution_aero_flak_transform_loop",
            "Play_execution_aero_flak_transform_loop_end",
            "Play_execution_assist",
            "Play_execution_assist_2",
            "Play_execution_building",
            "Play_execution_fusion_attack",
            "Play_execution_fusion_blow",
            "Play_execution_fusion_destroy",
            "Play_execution_outro_large_headshot",
            "Play_execution_suicide_head_scream",
            "Play_execution_suicide_lost_arm",
            "Play_execution_yrev_arm_destroy",
            "Play_execution_yrev_chain_grab",
            "Play_execution_yrev_cog_destroyed",
            "Play_execution_yrev_flame_fail",
            "Play_execution_yrev_fly_punch",
            "Play_execution_yrev_flying_arm",
            "Play_execution_yrev_head_charge_loop",
            "Play_execution_yrev_head_charge_loop_end",
            "Play_execution_yrev_special",
            "Play_execution_yrev_win",
            "Play_explosion_type2",
            "Play_explosion_type2_avg",
            "Play_explosion_type4",
            "Play_explosion_type4_avg",
            "Play_explosion_type5",
            "Play_explosion_type5_avg",
            "Play_EXP_from_xp_tier",
            "Play_force_impact",
            "Play_fusion_charge_beam_cancel",
            "Play_fusion_charge_beam_cancel_frost",
            "Play_fusion_charge_beam_cancel_plasma",
            "Play_fusion_charge_beam_cancel_railgun",
            "Play_fusion_charge_beam_cancel_spore",
            "Play_fusion_charge_beam_hit",
            "Play_fusion_charge_beam_hit_frost",
            "Play_fusion_charge_beam_hit_plasma",
            "Play_fusion_charge_beam_hit_railgun",
            "Play_fusion_charge_beam_hit_spore"
        };

    /// <summary>
    /// There is no range check. The int cast accepts any enum value, and anything below 0 or above
    /// 123 makes the array access throw IndexOutOfRangeException instead of returning a name. An
    /// enum member given an explicit value outside that range, or a combined flags value, has no
    /// entry here. The returned string is the shared array element, so no new string is built per
    /// call.
    /// </summary>
    public static string Name(AudioFabricGameEvents eventId)
    {
        return StringEvents[(int) eventId];
    }
}
