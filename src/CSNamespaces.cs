// The sandbox scripts name these namespaces in using directives; nothing is declared in them.
namespace CSCommands { }
namespace CSConditionals.Actors { }
namespace CSConditionals.Items { }
namespace CSConditionals.Inventory { }
namespace CSConditionals.Timer { }
namespace CSConditionals.Commands { }
namespace CSConditionals.Loop { }
