CREATE TABLE users (
  id INT UNSIGNED NOT NULL AUTO_INCREMENT PRIMARY KEY,
  username VARCHAR(50) NOT NULL UNIQUE
);

CREATE TABLE rooms (
  id INT UNSIGNED NOT NULL AUTO_INCREMENT PRIMARY KEY,
  owner_id INT UNSIGNED NOT NULL
);

CREATE TABLE base_items (
  id INT UNSIGNED NOT NULL PRIMARY KEY,
  name VARCHAR(50) NOT NULL,
  sprite_id INT NOT NULL,
  interaction_type VARCHAR(50) NOT NULL DEFAULT 'default'
);

-- room_id 0: the item is in its owner's hand, in no room.
CREATE TABLE items (
  id INT UNSIGNED NOT NULL AUTO_INCREMENT PRIMARY KEY,
  user_id INT UNSIGNED NOT NULL,
  room_id INT UNSIGNED NOT NULL DEFAULT 0,
  base_item INT UNSIGNED NOT NULL,
  x INT NOT NULL DEFAULT 0,
  y INT NOT NULL DEFAULT 0,
  extra_data VARCHAR(255) NOT NULL DEFAULT ''
);

CREATE TABLE wired_items (
  item_id INT UNSIGNED NOT NULL PRIMARY KEY,
  extra1 VARCHAR(255), extra2 VARCHAR(255), extra3 VARCHAR(255), extra4 VARCHAR(255), extra5 VARCHAR(255),
  extra6 VARCHAR(255), extra7 VARCHAR(255), extra8 VARCHAR(255), extra9 VARCHAR(255), extra10 VARCHAR(255)
);

INSERT INTO base_items (id, name, sprite_id, interaction_type) VALUES
  (1, 'es_tile', 2001, 'freeze_tile'),
  (2, 'es_box', 2002, 'default'),
  (3, 'es_exit', 2003, 'default'),
  (4, 'es_score_r', 2004, 'default'),
  (5, 'es_score_g', 2005, 'default'),
  (6, 'es_score_b', 2006, 'default'),
  (7, 'es_score_y', 2007, 'default'),
  (8, 'es_counter', 2008, 'freeze_counter'),
  (9, 'es_gate_r', 2009, 'freeze_gate'),
  (10, 'es_gate_g', 2010, 'freeze_gate'),
  (11, 'es_gate_b', 2011, 'freeze_gate'),
  (12, 'es_gate_y', 2012, 'freeze_gate'),
  (20, 'wf_trg_enter_room', 3020, 'wired'),
  (21, 'wf_trg_periodically', 3021, 'wired'),
  (22, 'wf_trg_says_something', 3022, 'wired'),
  (23, 'wf_trg_at_given_time', 3023, 'wired'),
  (24, 'wf_trg_score_achieved', 3024, 'wired'),
  (25, 'wf_trg_game_ends', 3025, 'wired'),
  (26, 'wf_trg_game_starts', 3026, 'wired'),
  (27, 'wf_trg_walks_off_furni', 3027, 'wired'),
  (28, 'wf_trg_walks_on_furni', 3028, 'wired'),
  (29, 'wf_trg_state_changed', 3029, 'wired'),
  (30, 'wf_act_move_rotate', 3030, 'wired'),
  (31, 'wf_act_teleport_to', 3031, 'wired'),
  (32, 'wf_act_show_message', 3032, 'wired'),
  (33, 'wf_act_match_to_sshot', 3033, 'wired'),
  (34, 'wf_act_reset_timers', 3034, 'wired'),
  (35, 'wf_act_give_score', 3035, 'wired'),
  (36, 'wf_act_toggle_state', 3036, 'wired'),
  (37, 'wf_cnd_time_less_than', 3037, 'wired'),
  (38, 'wf_cnd_match_snapshot', 3038, 'wired'),
  (39, 'wf_cnd_trggrer_on_frn', 3039, 'wired'),
  (40, 'wf_cnd_furnis_hv_avtrs', 3040, 'wired'),
  (41, 'wf_cnd_time_more_than', 3041, 'wired'),
  (42, 'wf_xtra_unseen', 3042, 'wired'),
  (43, 'wf_xtra_random', 3043, 'wired');
