/* Placeholder: the jQuery 2.1.0 script served at /core/resources/jquery-2.js is not shipped. */
