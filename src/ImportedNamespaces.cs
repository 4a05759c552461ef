// Namespaces that the game's files import (using directives) without taking any type from them in
// this build; declaring them keeps those directives valid.
namespace com.torvinex.flight { }
namespace com.torvinex.support { }
namespace com.torvinex.unity { }
namespace com.torvinex.utils { }
namespace com.torvinex.winter { }
namespace com.torvinex.wolf.Exception { }
namespace com.torvinex.wolf.common { }
namespace com.torvinex.wolf.comms { }
namespace com.torvinex.wolf.extensions { }
namespace com.torvinex.wolf.js { }
namespace com.torvinex.wolf.net { }
namespace com.torvinex.wolf.persistence { }
namespace com.torvinex.wolf.playfab { }
namespace com.torvinex.wolf.plugin { }
namespace com.torvinex.wolf.ui { }
namespace com.torvinex.wolf.utils { }
namespace com.torvinex.wolf.client.services { }
namespace torvinex.wolf { }
namespace comms.server { }
namespace comms.inbound { }
namespace comms.commands { }
namespace com.torvinex.wolf.engine { }
