#!/usr/bin/env python3
"""Writes the game's XACT banks into src/Content/Audio/, in the binary forms MonoGame 3.8.3's XACT
runtime reads: Sound.xgs (global settings), Wave Bank.xwb and Sound Bank.xsb. XACT's authoring tool
is Windows-only and MonoGame's content builder has no XACT processor, so this script is their build.

What the banks hold, from AudioManager and its callers:
- cue variables Volume (0..100, AudioManager.SetVolume) and PitchBend (-1..1, AudioManager.PlaySound),
  public, each bound by a curve to every sound: Volume to its volume in proportion (the curve follows
  20*log10(Volume/100) dB), PitchBend to its pitch, one octave at +-1;
- the four season cues, looping until stopped, and the eight effect cues, played once;
- the waves are placeholders: short 16-bit PCM silence.
"""
import math, os, struct

u8 = lambda v: struct.pack("<B", v)
u16 = lambda v: struct.pack("<H", v)
i16 = lambda v: struct.pack("<h", v)
u32 = lambda v: struct.pack("<I", v)
i32 = lambda v: struct.pack("<i", v)
f32 = lambda v: struct.pack("<f", v)

MUSIC = ["music_summer", "music_autumn", "music_winter", "music_spring"]
EFFECTS = ["jump", "squish", "fire", "respawn", "poison", "freeze", "powerup", "shootpoison"]
WAVE_BANK_NAME = "Wave Bank"
ZERO_DB = 0xB4                      # XACT's volume byte for 0 dB
CATEGORIES = [("Global", 0), ("Default", 0), ("Music", 1)]   # name, background-music flag
VARIABLES = [("Volume", 100.0, 0.0, 100.0), ("PitchBend", 0.0, -1.0, 1.0)]
CUE_PUBLIC = 0x1 | 0x4              # public, and held by each cue instance (not global)
VOLUME_POINTS = [0, 1, 2, 5, 10, 20, 35, 50, 70, 100]
RATE, SHORT_WAVE, MUSIC_WAVE = 22050, 0.1, 1.0


def settings():
    """Sound.xgs: categories, the two cue variables and their curves. Returns the file and the
    file offsets of the curves, which the sounds name."""
    header_size = 77
    cats = b"".join(u8(0xFF) + u16(0) + u16(0) + u8(0) + u16(0) + u8(ZERO_DB) + u8(0x2 | music)
                    for _, music in CATEGORIES)
    cat_names = b"".join(name.encode() + b"\0" for name, _ in CATEGORIES)
    variables = b"".join(u8(CUE_PUBLIC) + f32(init) + f32(lo) + f32(hi) for _, init, lo, hi in VARIABLES)
    var_names = b"".join(name.encode() + b"\0" for name, *_ in VARIABLES)
    cats_at = header_size
    vars_at = cats_at + len(cats)
    cat_names_at = vars_at + len(variables)
    var_names_at = cat_names_at + len(cat_names)
    rpc_at = var_names_at + len(var_names)
    volume = [(v, -9600.0 if v == 0 else 2000 * math.log10(v / 100.0)) for v in VOLUME_POINTS]
    curves = [(0, 0, volume), (1, 1, [(-1.0, -1000.0), (1.0, 1000.0)])]   # variable, parameter (Volume, Pitch), points
    rpc, offsets = b"", []
    for variable, parameter, points in curves:
        offsets.append(rpc_at + len(rpc))
        rpc += u16(variable) + u8(len(points)) + u16(parameter)
        rpc += b"".join(f32(x) + f32(y) + u8(0) for x, y in points)
    header = b"XGSF" + u16(0) + u16(42) + u16(0) + u32(0) + u32(0) + u8(1)
    header += u16(len(CATEGORIES)) + u16(len(VARIABLES)) + u16(0) + u16(0) + u16(len(curves)) + u16(0) + u16(0)
    header += u32(cats_at) + u32(vars_at) + u32(0) + u32(0) + u32(0) + u32(0)
    header += u32(cat_names_at) + u32(var_names_at) + u32(rpc_at) + u32(0) + u32(0)
    assert len(header) == header_size
    return header + cats + variables + cat_names + var_names + rpc, offsets


def wave_bank():
    """Wave Bank.xwb: wave 0 a short silence for the effects, wave 1 a longer one for the music."""
    waves = [bytes(2 * int(RATE * SHORT_WAVE)), bytes(2 * int(RATE * MUSIC_WAVE))]
    pcm_mono_16bit = 0 | (1 << 2) | (RATE << 5) | (2 << 23) | (1 << 31)
    header_size, data_size, entry_size = 52, 84, 24
    entries, play, offset = b"", b"", 0
    for wave in waves:
        entries += u32(0) + u32(pcm_mono_16bit) + i32(offset) + i32(len(wave)) + i32(0) + i32(0)
        play += wave
        offset += len(wave)
    data = i32(0) + i32(len(waves)) + WAVE_BANK_NAME.encode().ljust(64, b"\0") + i32(entry_size) + i32(0) + i32(4)
    assert len(data) == data_size
    entries_at = header_size + data_size
    play_at = entries_at + len(entries)
    segments = [(header_size, data_size), (entries_at, len(entries)), (0, 0), (0, 0), (play_at, len(play))]
    header = b"WBND" + i32(46) + i32(44) + b"".join(i32(o) + i32(n) for o, n in segments)
    assert len(header) == header_size
    return header + data + entries + play


def sound_bank(curve_offsets):
    """Sound Bank.xsb: one simple cue a name, each with a sound that the curves drive."""
    cues = MUSIC + EFFECTS
    header_size = 74
    names = b"".join(name.encode() + b"\0" for name in cues)
    bank_names_at = header_size
    names_at = bank_names_at + 64
    cues_at = names_at + len(names)
    sounds_at = cues_at + 5 * len(cues)
    rpcs = u16(3 + 4 * len(curve_offsets)) + u8(len(curve_offsets)) + b"".join(u32(o) for o in curve_offsets)
    sounds, cue_table = b"", b""
    for name in cues:
        at = sounds_at + len(sounds)
        cue_table += u8(0) + u32(at)
        if name in MUSIC:
            # A complex sound: one clip whose play-wave event loops wave 1 until the cue stops.
            sound = u8(0x01 | 0x02) + u16(2) + u8(ZERO_DB) + i16(0) + u8(0) + u16(0) + u8(1) + rpcs
            clip_at = at + len(sound) + 9
            sound += u8(ZERO_DB) + u32(clip_at) + u16(0) + u16(0)
            sound += u8(1) + u32(1) + u16(0) + u8(0) + u8(0) + u16(1) + u8(0) + u8(255) + u16(0) + u16(0)
        else:
            # A simple sound: wave 0 of the wave bank, played once.
            sound = u8(0x02) + u16(1) + u8(ZERO_DB) + i16(0) + u8(0) + u16(0) + u16(0) + u8(0) + rpcs
        sounds += sound
    header = b"SDBK" + u16(0) + u16(43) + u16(0) + u32(0) + u32(0) + u8(1)
    header += u16(len(cues)) + u16(0) + u16(0) + u16(len(cues)) + u8(1) + u16(len(cues)) + u16(len(names)) + u16(0)
    header += u32(cues_at) + u32(0) + u32(names_at) + u32(0) + u32(0) + u32(0) + u32(bank_names_at)
    header += u32(0) + u32(0) + u32(sounds_at)
    assert len(header) == header_size
    return header + WAVE_BANK_NAME.encode().ljust(64, b"\0") + names + cue_table + sounds


if __name__ == "__main__":
    out = os.path.join(os.path.dirname(os.path.abspath(__file__)), "..", "src", "Content", "Audio")
    os.makedirs(out, exist_ok=True)
    xgs, curve_offsets = settings()
    for name, data in (("Sound.xgs", xgs), ("Wave Bank.xwb", wave_bank()), ("Sound Bank.xsb", sound_bank(curve_offsets))):
        with open(os.path.join(out, name), "wb") as f:
            f.write(data)
