// Namespaces that the scripts' using lines name; they hold nothing yet.
namespace Util { }
namespace Script { }
namespace Script.Input { }
