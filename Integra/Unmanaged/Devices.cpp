// Plain stand-in for the renderer (OpenGL) and the sound device (DirectSound) of the Windows
// program, which are not rebuilt here: the interpreter's calls do nothing.
#define API extern "C" __attribute__((visibility("default")))

struct SoundDevice {};
static SoundDevice soundDevice;

API void openGL_start_interpreter() {}
API void openGL_glFinish() {}
API void DirectSound_start() {}
API void DirectSound_finish() {}
API void* DirectSound() { return &soundDevice; }
