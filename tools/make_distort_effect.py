#!/usr/bin/env python3
"""Writes src/Content/Effects/Distort.xnb, the game's distortion effect, in the form MonoGame 3.8.3
(DesktopGL) loads: an XNB holding an MGFX effect (OpenGL profile) with one technique, one pass and a
GLSL pixel shader. MonoGame's content builder cannot compile an .fx on Linux, so this script is the
effect's build step. The vertex shader stays SpriteBatch's own, whose varyings the shader reads.

Sampler 0 (Texture) is the scene that SpriteBatch draws; sampler 1 (DistortionMap) is the map that
ScreenManager.PostDraw hands in through the parameter of that name. Each pixel is read from the
scene at a point moved by the map's colour there minus the map's neutral grey (ScreenManager clears
it to Color(0.5f, 0.5f, 0.5f), which is 127 of 255): red moves it across, green up and down.
"""
import os, struct, zlib

PIXEL_SHADER = """#ifdef GL_ES
precision mediump float;
precision mediump int;
#endif
uniform sampler2D ps_s0;
uniform sampler2D ps_s1;
varying vec4 vFrontColor;
varying vec4 vTexCoord0;
const float neutral = 127.0 / 255.0;
const float strength = 0.1;
void main()
{
    vec2 shift = texture2D(ps_s1, vTexCoord0.xy).rg - vec2(neutral);
    gl_FragColor = texture2D(ps_s0, vTexCoord0.xy + shift * strength) * vFrontColor;
}
"""

def string(s):
    """A .NET BinaryWriter string: 7-bit encoded length, then UTF-8."""
    data, n, out = s.encode(), len(s.encode()), b""
    while True:
        byte = n & 0x7F
        n >>= 7
        out += bytes([byte | (0x80 if n else 0)])
        if not n:
            return out + data

i32 = lambda v: struct.pack("<i", v)
u8 = lambda v: bytes([v])
SIGNATURE = b"MGFX"
OBJECT, TEXTURE2D = 3, 7          # EffectParameterClass.Object, EffectParameterType.Texture2D

def mgfx():
    glsl = PIXEL_SHADER.encode("ascii")
    body = i32(0)                                        # constant buffers
    body += i32(1)                                       # shaders
    body += u8(0) + i32(len(glsl)) + glsl                # a pixel shader and its GLSL
    body += u8(2)                                        # samplers: type 2D, texture slot, sampler slot, no state, name, parameter
    body += u8(0) + u8(0) + u8(0) + u8(0) + string("ps_s0") + u8(0)
    body += u8(0) + u8(1) + u8(1) + u8(0) + string("ps_s1") + u8(1)
    body += u8(0) + u8(0)                                # constant buffers used, vertex attributes
    body += i32(2)                                       # parameters
    for name in ("Texture", "DistortionMap"):
        body += u8(OBJECT) + u8(TEXTURE2D) + string(name) + string("") + i32(0) + u8(0) + u8(0) + i32(0) + i32(0)
    body += i32(1) + string("Distort") + i32(0)          # technique
    body += i32(1) + string("Pass0") + i32(0)            # pass
    body += i32(-1) + i32(0)                             # no vertex shader of its own; pixel shader 0
    body += u8(0) + u8(0) + u8(0)                        # no blend, depth or rasterizer state
    key = zlib.crc32(body) - (1 << 31)
    return SIGNATURE + u8(10) + u8(0) + i32(key) + body + SIGNATURE   # version 10, OpenGL profile 0

def xnb(reader, payload):
    content = u8(1) + string(reader) + i32(0) + u8(0) + u8(1) + payload   # one reader, no shared resources, object of reader 1
    return b"XNBd" + u8(5) + u8(0) + i32(10 + len(content)) + content    # DesktopGL, version 5, uncompressed

if __name__ == "__main__":
    effect = mgfx()
    out = os.path.join(os.path.dirname(os.path.abspath(__file__)), "..", "src", "Content", "Effects", "Distort.xnb")
    os.makedirs(os.path.dirname(out), exist_ok=True)
    with open(out, "wb") as f:
        f.write(xnb("Microsoft.Xna.Framework.Content.EffectReader, MonoGame.Framework", i32(len(effect)) + effect))
