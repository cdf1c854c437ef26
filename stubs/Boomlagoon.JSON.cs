// Stand-in for the Boomlagoon JSON plug-in: Card.cs imports its namespace and uses nothing in it.
namespace Boomlagoon.JSON { }
