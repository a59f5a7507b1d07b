// MenuMusic uses this namespace; it has no classes of its own.
namespace WelbeVel.Audio { }
